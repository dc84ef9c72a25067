using System.Collections.Generic;

namespace DalriTra
{
	/// <summary>
	/// One song of the device's media library as the native player lists it: a JSON object of
	/// strings keyed "id", "assetURL", "title", "artist", "album" and "duration". A missing key or
	/// a non-numeric id or duration throws.
	/// </summary>
	public class MediaPlayerTrack
	{
		public ulong id;
		public string assetURL;
		public string title;
		public string artist;
		public string album;
		public double duration;

		public MediaPlayerTrack(Dictionary<string, string> dict)
		{
			id = ulong.Parse(dict["id"]);
			assetURL = dict["assetURL"];
			title = dict["title"];
			artist = dict["artist"];
			album = dict["album"];
			duration = double.Parse(dict["duration"]);
		}
	}
}
