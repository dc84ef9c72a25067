/*
 * Loads a list of songs from the Parse "Tracks" class for the device's country code, falling back
 * to the "DEFAULT" region when that region returns nothing. loadSongList checks reachability,
 * shows a loading popup and starts the getSongs coroutine. The coroutine fills the shared _topList
 * one song at a time, downloading each song's album art before adding it, and refreshes
 * MusicPlayerPopUp's table as the list grows.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Parse;
using System.Linq;
using DalriTra;
using CalviNor;

public class Parsing : MonoBehaviour
{

    ParseInstallation installation;
    private List<Song> _topList;
    public List<Song> topList
    {
        get
        {
            return _topList;
        }
    }

    /// <summary>
    /// Set by the first Awake only; later instances leave it pointing at the first.
    /// </summary>
    public static Parsing instance;

    // Use this for initialization
    void Awake()
    {
        _topList = new List<Song>();

        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {

    }

    public void loadSongList()
    {
        if(!AppDataManager.IsNetworkReachable){
            PopupManager.Instance.showNoInternetWarning();
            return;
        }

        PopupManager.Instance.ShowLoadingPopup(false, null, true, 10);
        StartCoroutine(getSongs());
    }

    private IEnumerator getSongs()
    {
        // The list is emptied and the table redrawn before querying, so old songs are not shown
        // while loading.
        _topList.Clear();
        MusicPlayerPopUp.instance.RefreshTable();

        string region = Singleton<GetCountryCodeBridge>.Instance.countryCode;

        do
        {
            ParseQuery<ParseObject> query = ParseObject.GetQuery("Tracks")
                .WhereExists("Track_Name").WhereEqualTo("Region", region);

            var queryTask = query.FindAsync();
            // Polls the Parse task once per frame instead of blocking Unity's main thread.
            while (!queryTask.IsCompleted)
            {
                yield return 0;
            }
            if (!queryTask.IsFaulted)
            {
                IEnumerable<ParseObject> results = queryTask.Result;
                if (results.Count() > 0)
                {
                    foreach (var result in results)
                    {

                        WWW apiResponse = new WWW(result.Get<string>("Album_Art_URL"));
                        // Art downloads run one at a time, so songs are appended in result order.
                        yield return apiResponse;

                        Texture2D albumArt;
                        if (!string.IsNullOrEmpty(apiResponse.error))
                        {
                            print("Error downloading: " + apiResponse.error);
                            // A failed download still adds the song, using the default art.
                            albumArt = ItunesMusic.instance.defaultAlbumArt;
                        }
                        else
                        {
                            albumArt = new Texture2D(128, 128, CalviNor.Tools.GetSupportedTextureFormat(), false);
                            apiResponse.LoadImageIntoTexture(albumArt);
                        }
                        apiResponse.Dispose();

                        _topList.Add(new Song(result.Get<string>("Streaming_URL"), result.Get<string>("Track_Name"),
                            result.Get<string>("Artist_Name"), string.Empty, "30000", result.Get<string>("ITunes_Item_ID"), albumArt,
                            result.Get<string>("Track_View_URL")));

                        // Key data is fetched by a separate coroutine that this loop does not wait
                        // for.
                        StartCoroutine(ItunesMusic.getKeyData(_topList.Last(), false));

						// From the fourth song on, each addition refreshes the table and closes
						// the loading popup, so the user sees a partial list early.
						if(_topList.Count >= 4)
						{
							MusicPlayerPopUp.instance.RefreshTable();
							PopupManager.CloseLoadingPopup(true);
						}
                    }

					MusicPlayerPopUp.instance.RefreshTable();

					PopupManager.CloseLoadingPopup(true);

                    if (_topList.Count == 0)
                    {
                        if (region != "DEFAULT")
                        {
                            region = "DEFAULT";
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                else
                    if (region != "DEFAULT")
                    {
                        region = "DEFAULT";
                    }
                    else
                    {
						PopupManager.CloseLoadingPopup(true);
                        break;
                    }
            }
            else
            {
				// A faulted query gives up without trying the fallback region.
				PopupManager.CloseLoadingPopup(true);
                break;
            }
        }
        while (_topList.Count == 0);
    }

}
