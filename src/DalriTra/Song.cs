/*
 * Holds one track's metadata for the music player. Both constructors turn null or empty text into
 * "Unknown" and fold any name, artist or album containing "unknown" into that word. They parse the
 * duration string and start key and tempo as "Unknown" and 0. Album art is either built from a
 * texture at construction or assigned later through the setter.
 */
using System;
using System.Collections.Generic;
using CalviNor;
using UnityEngine;

namespace DalriTra
{
	public class Song
	{
		private ulong _id;
		private string _name;
    private string _artist;
    private string _album;
    private string _filepath;
    private string _itunesId;
    private string _itunesURL;
    private float _duration;
    private Sprite _albumArt;
    public List<Chord> chords;
    public string key;
    public ushort tempo;
    public string crossPromotionPath = string.Empty;
    
    /// <summary>
    /// Used for tracks with a file path; the id stays 0. The file path is stored unchecked, so it
    /// may be null.
    /// </summary>
    public Song(string filepath, string name = "Unknown", string artist = "Unknown", string album = "Unknown", string duration = "0", string itunesId = "", Texture2D albumTexture = null, string itunesUrl = null)
    {
      name = stringNullCheck(name);
      artist = stringNullCheck(artist);
      album = stringNullCheck(album);
      // The match ignores case, so "UNKNOWN ARTIST" or "<unknown>" is stored as plain "Unknown".
      _name = (name.ToLower().Contains("unknown")) ? "Unknown": name;
      _artist = (artist.ToLower().Contains("unknown")) ? "Unknown": artist;
      _album = (album.ToLower().Contains("unknown")) ? "Unknown" : album;
      _filepath = filepath;
      // float.Parse throws on a non-numeric string and reads the decimal separator by the current
      // culture.
      _duration = float.Parse(duration);
      key = "Unknown";
      tempo = 0;
      _itunesId = itunesId;
      if (albumTexture != null)
      {
                createAblumArt(albumTexture);
      }

            _itunesURL = itunesUrl;
    }

    /// <summary>
    /// Used for tracks known by id. itunesId, itunesURL and album art are left null here, while the
    /// file path gets the same "Unknown" fallback as the text fields.
    /// </summary>
    public Song(ulong id, string filepath = "Unknown", string name = "Unknown", string artist = "Unknown", string album = "Unknown", string duration = "0") {
            filepath = stringNullCheck(filepath);
      name = stringNullCheck(name);
      artist = stringNullCheck(artist);
      album = stringNullCheck(album);

      _id = id;
      _name = (name.ToLower().Contains("unknown")) ? "Unknown": name;
      _artist = (artist.ToLower().Contains("unknown")) ? "Unknown": artist;
      _album = (album.ToLower().Contains("unknown")) ? "Unknown" : album;
      _filepath = filepath;
      _duration = float.Parse(duration);
      key = "Unknown";
      tempo = 0;
    }
		public ulong id
		{
			get { return _id; }
		}
    public string name
    {
      get { return _name; }
    }
    public string artist
    {
      get { return _artist; }
    }
    public string album
    {
      get { return _album; }
    }
    public string filepath
    {
      get { return _filepath; }
    }
    public float duration
    {
      get { return _duration; }
    }

    public string itunesId
    {
      get { return _itunesId; }
    }

    public string itunesURL
    {
      get { return _itunesURL; }
    }

    public Sprite albumArt
    {
      get { return _albumArt; }
      set { _albumArt = value; }
    }
    public string displayDuration
    {
      get { 
        // The duration is in milliseconds: e.g. 185700 gives "3:05". Both parts are truncated, not rounded.
        byte minute = (byte)Mathf.Floor(_duration / 60000);
        byte second = (byte)(_duration / 1000 % 60);
        return string.Format("{0:0}:{1:00}", minute, second);
      }
    }

    /// <summary>
    /// Only null and "" are replaced. A whitespace-only string is returned unchanged.
    /// </summary>
    public string stringNullCheck(string s)
    {
      if (string.IsNullOrEmpty(s))
      {
        return "Unknown";
      }
      return s;
    }

    /// <summary>
    /// Cuts at the last dot, so "song.mp3" gives "song" and "a.b.mp3" gives "a.b". A name with no
    /// dot comes back whole.
    /// </summary>
    public string parseSongName(string name)
    {
      if (string.IsNullOrEmpty(name))
      {
        return "Unknown"; 
      }
      if (name.LastIndexOf('.') == -1) return name;
      return name.Substring(0, name.LastIndexOf('.'));
    }

    public void createAblumArt(Texture2D texture)
    {
      // The sprite spans the whole texture with its pivot at the centre.
      _albumArt = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f,0.5f));
    }


	}
}
