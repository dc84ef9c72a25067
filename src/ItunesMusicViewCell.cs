/*
 * Table cell that shows one song from either the ItunesMusic displayed list or the Parsing top
 * list, chosen by a serialized flag. The table view calls SetRowNumber for each row. That method
 * re-reads the list and fills the title, artist, duration, album image and key. It also shows rank
 * badges when the list is the iTunes top-songs list. Tapping the cell forwards the stored row to
 * the music player popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;
using Tacticsoft;
using DalriTra;

using System.Collections.Generic;
public class ItunesMusicViewCell : TableViewCell
{
	public Text txtTitle;
	public Text txtArtist;
	public Text txtTime;
	public Button btnCell;
	public Image imgCell;
    public Image albumImg;
	public Color colStatus;

    [SerializeField]
    private GameObject keyField;
    [SerializeField]
    private Text major;

    [SerializeField]
    private GameObject starBadge;
    [SerializeField]
    private Text starBadgeRank;
    [SerializeField]
    private GameObject triangleBadge;
    [SerializeField]
    private Text triangleBadgeRank;

    private List<Song> songList;
    [SerializeField]
    private bool useItunesMusicSongList = true;

    void Awake()
    {
        // Reads the list here, but SetRowNumber reads it again because ItunesMusic.songs can point
        // at a different list after this cell wakes.
        if (useItunesMusicSongList)
        {
            songList = DalriTra.ItunesMusic.instance.songs;
        }
        else
        {
            songList = Parsing.instance.topList;
        }

    }


    /// <summary>
    /// Stays -1 until the first SetRowNumber call. SelectSong forwards whatever value is stored.
    /// </summary>
    private int _rowNumber = -1;
	public override void SetRowNumber (int rowNumber)
	{
        
        if (useItunesMusicSongList)
        {
            songList = DalriTra.ItunesMusic.instance.songs;
        }
        else
        {
            songList = Parsing.instance.topList;
        }

        _rowNumber = rowNumber;
        // Titles over 50 characters are cut to their first 50 plus "...". A 60-character name
        // shows only its first 50.
        if (songList[rowNumber].name.Length < 51)
        {
            txtTitle.text = songList[rowNumber].name;
        }
        else
        {
            txtTitle.text = songList[rowNumber].name.Substring(0, 50) + "...";
        }

        // The artist limit depends on title length: up to 45 characters when the title is under
        // 26, otherwise 18. A 30-character title with a 20-character artist shows the artist's
        // first 18 characters plus "...".
        if (songList[rowNumber].name.Length < 26)
        {
            if (songList[rowNumber].artist.Length < 46)
            {
                txtArtist.text = songList[rowNumber].artist;
            }
            else
            {
                txtArtist.text = songList[rowNumber].artist.Substring(0, 45) + "...";
            }
        }
        else if (songList[rowNumber].artist.Length < 19)
        {
            txtArtist.text = songList[rowNumber].artist;
        }
        else
        {
            txtArtist.text = songList[rowNumber].artist.Substring(0, 18) + "...";
        }

        txtTime.text = songList[rowNumber].displayDuration;
        if (songList[rowNumber].albumArt != null)
        {
            albumImg.sprite = songList[rowNumber].albumArt;
        }
            

        // Badges appear only when the list is the same object as the top-songs list. Rows 0 to 2
        // get a star and later rows a triangle, each labelled row + 1.
        if (songList == DalriTra.ItunesMusic.instance.topSongs)
        {
            if (rowNumber < 3)
            {
                starBadge.SetActive(true);
                triangleBadge.SetActive(false);
                starBadgeRank.text = (rowNumber + 1).ToString();
            }
            else
            {
                triangleBadge.SetActive(true);
                starBadge.SetActive(false);

                triangleBadgeRank.text = (rowNumber + 1).ToString();
            }
        }
        else
        {
            starBadge.SetActive(false);
            triangleBadge.SetActive(false);

        }

        // The key field is hidden when the key is null or Unknown.
        if (songList[rowNumber].key != null && songList[rowNumber].key != "Unknown")
        {
            keyField.SetActive (true);
            major.text = songList[rowNumber].key;
        } else {
            keyField.SetActive (false);
        }
    }

	public void SelectSong()
	{
        MusicPlayerPopUp.instance.SelectSong(_rowNumber);
	}
	public void gotoItunes(){
	}
}
