/*
 * Fetches songs from the iTunes search API and top-songs feed, downloads album art and fills the
 * lists a music player popup shows. It also looks up song keys through a separate batch endpoint.
 * Each public request starts a coroutine that downloads JSON into the shared node field and then
 * starts a second coroutine that walks the results. Both stages are tracked in itunesApiThread, so
 * a newer request stops the older one. The songs property points at either the top-songs list or
 * the search list itself, not a copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine.SceneManagement;
using CalviNor;

namespace DalriTra
{
	public class ItunesMusic : MonoBehaviour
	{

		private const string topSongsApiUrlPart1 = "https://itunes.apple.com/";
        private const string topSongsApiUrlPart2 = "/rss/topsongs/limit=10/json";

		private const string searchApiUrl = "https://itunes.apple.com/search?term=";
		/// <summary>
		/// Key lookup endpoint. Both key coroutines POST a JSON array of name and artist pairs to
		/// it.
		/// </summary>
		static private string jamnApiUrl = "https://playerapi.getjamn.com/v1/query_song/key/batch?api_key=" + MusicPlayerNew.jamn_api_key;
		/// <summary>
		/// Set in Awake, giving other classes such as the table cells static access to the lists.
		/// </summary>
		public static ItunesMusic instance;

		public static string affiliationToken = "AFFILIATE_TOKEN_PLACEHOLDER";
		public static string campaignToken = "musiciTesting";

		/// <summary>
		/// Pixel size of the textures created for downloaded artwork before the image bytes are
		/// loaded into them.
		/// </summary>
		private int searchResultAlbumImgSize = 128;
		private int topSongAlbumImgSize = 128;

		public Texture2D defaultAlbumArt;

		public List<Song> songs
		{
			get { return _songs; }
		}

		public List<Song> topSongs
		{
			get { return _topSongs; }
		}

		SimpleJSON.JSONNode node;
		private List<Song> _songs;
		private List<Song> _topSongs;
		private List<Song> _searchResult;
		private PopupParams failedToAccessItunesPopupParam;
		private Texture2D albumArt;
		/// <summary>
		/// Handle of the current stage coroutine, so a new request can stop a load still in
		/// progress. Key-lookup coroutines are started separately and are not tracked here.
		/// </summary>
		private IEnumerator itunesApiThread;
		void Awake()
		{
			_songs = new List<Song> ();
			_topSongs = new List<Song> ();
			_searchResult = new List<Song> ();
			instance = this;
		}

		// Use this for initialization
		void Start ()
		{
			failedToAccessItunesPopupParam = new PopupParams((GameObject)PopupManager.GetPopupPrefab (PopupManager.PopupPrefab.SimplePopup));
			failedToAccessItunesPopupParam.title = "Fail";
			failedToAccessItunesPopupParam.description = "failed to access itunes";

		}


		/// <summary>
		/// Replaces each space with '+' and then URL-escapes the result. For example, hey jude
		/// becomes hey+jude before escaping.
		/// </summary>
		private string MakeQueryStringUrlFriendly(string query)
		{
			string friendlyUrl = string.Empty;	
			for (var i = 0; i < query.Length; i++)
			{
				if (query[i] != ' ')
					friendlyUrl += query[i];
				else
					friendlyUrl += '+';
			}
			return WWW.EscapeURL (friendlyUrl);
		}

		/// <summary>
		/// Backslashes are doubled before quotes are escaped. The reverse order would double the
		/// backslashes just added for quotes. For example, a"b becomes a\"b. Null yields an empty
		/// string.
		/// </summary>
		private static string EscapeJsonString(string value)
		{
			if (value == null)
				return string.Empty;
			return value.Replace ("\\", "\\\\").Replace ("\"", "\\\"");
		}

		/// <summary>
		/// When offline, shows the no-internet warning and stops. A non-empty query shows a loading
		/// popup and restarts the search pipeline. An empty query switches the displayed list back
		/// to the top songs without any request.
		/// </summary>
		public void SearchSongsOnItunes (string query)
		{
			if (!AppDataManager.IsNetworkReachable) {
				PopupManager.CloseLoadingPopup (true);
				PopupManager.Instance.showNoInternetWarning ();
				return;
			}
			if (query.Length > 0) {
				PopupManager.Instance.ShowLoadingPopup (false, null, true, 10);
				if (itunesApiThread != null)
					StopCoroutine (itunesApiThread);
				itunesApiThread = SendSearchQuery (query);
				StartCoroutine (itunesApiThread);
			} else {
				// Assigns the same list object, so later changes to the top songs also appear in
				// the displayed list.
				_songs = _topSongs;
				MusicPlayerPopUp.instance.RefreshTable ();
			}
				
		}

		private IEnumerator SendSearchQuery (string query)
		{
			string url = searchApiUrl + MakeQueryStringUrlFriendly (query) + "&country=" + Singleton<GetCountryCodeBridge>.Instance.countryCode + "&media=music&entity=song&limit=10&explicit=no";
			Debug.Log ("url:" + url);
			WWW apiResponse = new WWW (url);
			yield return apiResponse;
			// On failure, closes the loading popup and shows the failure popup built in Start, so
			// Start must have run first.
			if (!string.IsNullOrEmpty (apiResponse.error)) {
				print ("Error downloading: " + apiResponse.error);
				PopupManager.CloseLoadingPopup (true);
				PopupManager.Instance.showPopup (failedToAccessItunesPopupParam);
			} else {
				// Keeps the parsed result in the shared node field, which LoadSearchResult reads.
				// A new search or top-songs request stops this load before it overwrites it.
				node = JSON.Parse (apiResponse.text);
				// Replacing the handle with the loading stage lets a later request stop that stage
				// as well.
				itunesApiThread = LoadSearchResult ();
				StartCoroutine (itunesApiThread);
			}
		}

		/// <summary>
		/// Empties and displays the search list first. Then, for each streamable result, it
		/// downloads the artwork one at a time, appends a Song and starts that song's key lookup.
		/// From the fourth added song on, each addition closes the loading popup and refreshes the
		/// table, so the first rows appear before all the art arrives.
		/// </summary>
		private IEnumerator LoadSearchResult()
		{
			_searchResult.Clear ();
			_songs = _searchResult;
			MusicPlayerPopUp.instance.RefreshTable ();
			for (int i = 0; i < node ["results"].Count; i++) {
				//if song isn't playable
				if (!node ["results"] [i] ["isStreamable"].AsBool) {
					continue;
				}
					
				WWW apiResponse = new WWW (node ["results"] [i] ["artworkUrl100"].Value);
				yield return apiResponse;
				if (!string.IsNullOrEmpty (apiResponse.error)) {
					print ("Error downloading: " + apiResponse.error);
					// A failed artwork download falls back to the shared default texture instead
					// of skipping the song.
					albumArt = defaultAlbumArt;
				} else {
					albumArt = new Texture2D (searchResultAlbumImgSize, searchResultAlbumImgSize, Tools.GetSupportedTextureFormat(), false);
					apiResponse.LoadImageIntoTexture (albumArt);
				}
					
					
				_searchResult.Add (new Song (node ["results"] [i] ["previewUrl"].Value, 
					node ["results"] [i] ["trackCensoredName"].Value, 
					node ["results"] [i] ["artistName"].Value, 
					node ["results"] [i] ["collectionCensoredName"].Value, 
					"30", node ["results"] [i] ["trackId"].Value, 
					albumArt, 
					node ["results"] [i] ["trackViewUrl"].Value));

				// Runs independently of itunesApiThread, so the key lands on the song object later
				// and a new request does not cancel it.
				IEnumerator getKeyDataThread = getKeyData (_searchResult.Last<Song> ());
				StartCoroutine (getKeyDataThread);
				Debug.Log ("result: " + node ["results"] [i] ["trackCensoredName"].Value + " - " + node ["results"] [i] ["artistName"].Value);
				if (_searchResult.Count >= 4) {
					PopupManager.CloseLoadingPopup (true);
					MusicPlayerPopUp.instance.RefreshTable ();
				}
			}
			// Also reached when fewer than four songs, or none, were added, so the popup closes
			// and the table refreshes at the end.
			PopupManager.CloseLoadingPopup (true);
			MusicPlayerPopUp.instance.RefreshTable ();
			yield return 1;
		}
			
		/// <summary>
		/// Unlike the search, does nothing at all when offline and shows no loading popup itself.
		/// </summary>
		public void GetTopSongList()
		{
			if (!AppDataManager.IsNetworkReachable)
				return;
			if (itunesApiThread != null)
				StopCoroutine(itunesApiThread);
			itunesApiThread = SendGetTopSongsQuery();
			StartCoroutine(itunesApiThread);
		}

		private IEnumerator SendGetTopSongsQuery()
		{
			WWW apiResponse = new WWW(topSongsApiUrlPart1 + Singleton<GetCountryCodeBridge>.Instance.countryCode + topSongsApiUrlPart2);
			yield return apiResponse;
			if (!string.IsNullOrEmpty(apiResponse.error))
			{
				print("Error downloading: " + apiResponse.error);
				PopupManager.CloseLoadingPopup(true);
				PopupManager.Instance.showPopup(failedToAccessItunesPopupParam);
			}
			else
			{
				node = JSON.Parse(apiResponse.text); //get request		
				itunesApiThread = LoadTopSongsList();
				StartCoroutine(itunesApiThread);
			}
		}

		/// <summary>
		/// Clears both lists and shows the top songs, then walks the feed entries the same way
		/// LoadSearchResult walks results. Refresh and button calls are guarded because the popup
		/// may not exist yet when this list loads.
		/// </summary>
		private IEnumerator LoadTopSongsList()
		{
			_topSongs.Clear();
			_searchResult.Clear ();
			_songs = _topSongs;
			if (MusicPlayerPopUp.instance != null)
				MusicPlayerPopUp.instance.RefreshTable ();
			if (node ["feed"] ["entry"] != null) {
				if (MusicPlayerPopUp.instance != null)
					MusicPlayerPopUp.instance.ShowTopButtons (true);
				for (int i = 0; i < node ["feed"] ["entry"].Count; i++) {
					//if song isn't playable
					if(node ["feed"] ["entry"] [i] ["link"].Count < 2){
						continue;
					}

					// Uses the last element of the im:image array as the artwork URL.
					WWW apiResponse = new WWW (node ["feed"] ["entry"] [i] ["im:image"] [node ["feed"] ["entry"] [i] ["im:image"].Count - 1] ["label"].Value);
					yield return apiResponse;
					if (!string.IsNullOrEmpty (apiResponse.error)) {
						print ("Error downloading: " + apiResponse.error);
						albumArt = defaultAlbumArt;
					} else {
						albumArt = new Texture2D (topSongAlbumImgSize, topSongAlbumImgSize, Tools.GetSupportedTextureFormat(), false);
						apiResponse.LoadImageIntoTexture (albumArt);
					}

					// The id label goes into the last argument, where the search path passes
					// trackViewUrl.
					_topSongs.Add (new Song (node ["feed"] ["entry"] [i] ["link"] [1] ["attributes"] ["href"].Value, 
						node ["feed"] ["entry"] [i] ["im:name"] ["label"].Value, 
						node ["feed"] ["entry"] [i] ["im:artist"] ["label"].Value, 
						node ["feed"] ["entry"] [i] ["im:collection"] ["label"].Value, 
						"30", node ["feed"] ["entry"] [i] ["id"] ["attributes"] ["im:id"].Value, 
						albumArt, 
						node ["feed"] ["entry"] [i] ["id"] ["label"].Value));

					IEnumerator getKeyDataThread = getKeyData (_topSongs.Last<Song> ());
					StartCoroutine (getKeyDataThread);
					Debug.Log ("song" + i + ": " + node ["feed"] ["entry"] [i] ["im:name"] ["label"].Value + " - " + node ["feed"] ["entry"] [i] ["im:artist"] ["label"].Value + " songId: " + node ["feed"] ["entry"] [i] ["id"] ["attributes"] ["im:id"].Value);
					if (_topSongs.Count >= 4) {
						
							PopupManager.CloseLoadingPopup (true);
						if (MusicPlayerPopUp.instance != null)
							MusicPlayerPopUp.instance.RefreshTable ();
					}

				}
			}
			PopupManager.CloseLoadingPopup (true);
			if (MusicPlayerPopUp.instance != null)
				MusicPlayerPopUp.instance.RefreshTable ();
			yield return 1;
		}


		/// <summary>
		/// Posts a one-element JSON array and reads the key straight from the response text. It
		/// starts at the third character and ends two characters before the first ]. For ["C
		/// major"] that gives C major, and for [null] it gives ul, which becomes Unknown. With
		/// saveKey set, any other key is written to a file named after the song id, or after the
		/// name when the id is 0.
		/// </summary>
		public static IEnumerator getKeyData(Song song, bool saveKey = false)
		{

			string queryJsonString = "[{\"name\":\"" + EscapeJsonString(song.name) + "\",\"artist\":\""+ EscapeJsonString(song.artist) + "\"}]";
			Dictionary<string, string> postHeader = new Dictionary<string, string>(); 
			postHeader.Add ("Content-Type", "text/json"); 
			byte[] queryBytes = (new System.Text.UTF8Encoding()).GetBytes(queryJsonString);
			postHeader.Add ("Content-Length", queryBytes.Length+string.Empty);

			WWW query = new WWW(jamnApiUrl, queryBytes, postHeader);
			yield return query;
			// On error nothing is written, and song.key keeps its previous value.
			if (query.error == null && query.isDone) {
				song.key = query.text.Substring (2, query.text.IndexOf ("]")-3);
				if (song.key == "ul") {
					song.key = "Unknown";
				} else if(saveKey)
				{
					string fileName;
					if (song.id == 0)
					{
						fileName = "default_song_" + song.name + "_key";
					}else{
						fileName = song.id + "_key";
					} 
					FileManager.WriteTextFile(fileName, song.key);
				}

			}else{
				Debug.Log("error: "+query.error);
			}

		}

		/// <summary>
		/// Builds one JSON array for the whole list and posts it in a single request. The code
		/// sends it only for 1 to 30 songs and does nothing otherwise. Response values are matched
		/// to songs by position, and the literal null becomes Unknown.
		/// </summary>
		public static IEnumerator getKeyDataOfMultipleSongs(List<Song> songs, bool saveKey = false)
		{
			if (songs.Count > 0 && songs.Count<31) {//jamn api batch query accept maximum 31 song
				string queryJsonString = "[";
				Dictionary<string, string> postHeader = new Dictionary<string, string>(); 
				postHeader.Add ("Content-Type", "text/json"); 

				for (int i = 0; i < songs.Count; i++)
				{
					queryJsonString += "{\"name\":\"" + EscapeJsonString(songs[i].name) + "\",\"artist\":\""+ EscapeJsonString(songs[i].artist) + "\"},";
				}
				// Drops the comma left after the last object. The list is non-empty here, so that
				// comma is always present.
				queryJsonString = queryJsonString.Remove(queryJsonString.Length-1);
				queryJsonString += "]";
				Debug.Log("queryJsonString: "+queryJsonString);
				byte[] queryBytes = (new System.Text.UTF8Encoding()).GetBytes(queryJsonString);
				postHeader.Add ("Content-Length", queryBytes.Length+string.Empty);

				WWW query = new WWW(jamnApiUrl, queryBytes, postHeader);
				yield return query;
				if (query.error == null && query.isDone) {
					Debug.Log("query.text: "+query.text);
					JSONNode node = JSON.Parse (query.text);
					for (int i = 0; i < node.Count; i++)
					{
						songs[i].key = node[i].Value;
						if (songs [i].key == "null") {//server use 'null' to represent unknown
							songs [i].key = "Unknown";
						}
						// Unlike getKeyData, an Unknown key is also written to the file when
						// saveKey is set.
						if(saveKey)
						{
							string fileName;
							if (songs[i].id == 0)
							{
								fileName = "default_song_" + songs[i].name + "_key";
							}else{
								fileName = songs[i].id + "_key";
							} 
							FileManager.WriteTextFile(fileName, songs[i].key);
						}
					}
				}else{
					Debug.Log("getKeyDataOfMultipleSongs error: "+query.error);

				}

			}

		}
	}
}
