/*
 * Keeps a single music library and player: the song list starts with the configured default
 * tracks, followed by tracks reported by the native PGMPPlayerBridge. Default tracks play through
 * this object's AudioSource and all others through the bridge. Starting a song loads its chords
 * from a cached file or a web query, and schedules a coroutine that waits out the remaining time,
 * raises the end event and plays the next index, wrapping to 0. Import runs as a coroutine that
 * appends songs and then raises OnAudioImportSucceed, whose handler loads cached key files and
 * requests keys in batches of ten. Awake must create the list before Start or any import uses it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Prime31;
using CalviNor;

namespace DalriTra
{
    public class MusicPlayerNew : MonoBehaviour
    {
        /// <summary>
        /// Lower bound on the reported duration for loadSong_Android; it skips shorter entries, so
        /// 120000 passes and 119999 does not.
        /// </summary>
        private const uint IMPORT_DURATION_THRESHOLD = 120000;
        private const uint IMPORT_DURATION_LIMITATION = 420000;

        private const string CONVERTED_NAME = "output.wav";
		/// <summary>
		/// Shared marker filepath given to every default song; isPlayingDefaultSong compares
		/// against it to choose between the AudioSource and the bridge.
		/// </summary>
		private const string DEFAULT_SONG_NAME = "default.mp3";

        public delegate void MusicPlayerEvent();
        public static event MusicPlayerEvent OnSongPlay;
        public static event MusicPlayerEvent OnSongStop;
        public static event MusicPlayerEvent OnSongEnd;
        public static event MusicPlayerEvent OnSongAnalyzed;

        public delegate void ImportAudioEvent();
        public static event ImportAudioEvent OnAudioImport;

        public static event ImportAudioEvent OnAudioImportSucceed;
        public static event ImportAudioEvent OnAudioImportFail;

        /// <summary>
        /// Set by the first Awake; any later component of this type removes itself.
        /// </summary>
        public static MusicPlayerNew Instance;

        /// <summary>
        /// -1 means no current song; Stop, play failure, list change and re-import all reset it to
        /// -1.
        /// </summary>
        private int songIndex = -1;
        /// <summary>
        /// Indexed with the same index as songs (Play assigns DefaultSongs[index]), so the default
        /// entries must sit first in songs and in the same order.
        /// </summary>
        public AudioClip[] DefaultSongs;

        /// <summary>
        /// Length of DefaultSongs, or 0 when it is null; OnAudioImported starts its loops here to
        /// skip the default entries.
        /// </summary>
        private int defaultSongNumber
        {
            get
            {
                return DefaultSongs == null || DefaultSongs.Length == 0 ? 0 : DefaultSongs.Length;
            }
        }

        private List<Song> songs;
        public bool AudioImportInProgress { get { return _audioImportInProgress; } }
        /// <summary>
        /// Unlike songIndex, Stop does not reset this, so it still holds the last song selected
        /// through Play.
        /// </summary>
        private int lastSongIndex;
        /// <summary>
        /// OnAudioImportFailed decrements this before testing it, so starting at 3 allows three
        /// more imports (2, 1, 0) and the fourth failure only logs.
        /// </summary>
        private int importRetry = 3;
        /// <summary>
        /// Coroutine handles are kept so that a new run can stop the previous one before starting.
        /// </summary>
        private IEnumerator importThread;
        private IEnumerator loadThread;
        private IEnumerator songEndThread;
        private IEnumerator getChordDataThread;
        private bool initialized;
        /// <summary>
        /// Reused as the out target for every key-file read.
        /// </summary>
        private string musicMetaDataContent;
        private string permissionStr = "android.permission.WRITE_EXTERNAL_STORAGE";
        private bool _audioImportInProgress;
        public static AndroidPermissionsGetter storagePermissionGetter;

        /// <summary>
        /// Static, so it covers the whole process: only the first import skips the storage
        /// permission check.
        /// </summary>
        private static bool importedWhenInitializingGame;

        /// <summary>
        /// Returns null for any out-of-range index, including the -1 "no song" value.
        /// </summary>
        public Song CurrentSong { get { if (songIndex >= 0 && songIndex < songs.Count) return songs[songIndex]; else return null; } }
        public Song GetSongAtIndex(int index) { if (index >= 0 && index < songs.Count) return songs[index]; else return null; }
        public List<Song> Songs { get { return songs; } }
        public int SongIndex { get { return songIndex; } }
        public bool Initialized { get { return initialized; } }
        public int LastSongIndex { get { return lastSongIndex; } }

        /// <summary>
        /// With no current song this returns false, so callers fall through to the native bridge.
        /// </summary>
        public bool isPlayingDefaultSong()
        {
            if (songIndex >= 0 && songIndex < songs.Count)
            {
                Song song = songs[songIndex];
                return song.filepath == DEFAULT_SONG_NAME;
            }

            return false;
        }

        public bool audioIsPlaying()
        {
            if (!isPlayingDefaultSong())
            {
                return Singleton<PGMPPlayerBridge>.Instance.IsPlaying();
            }
            else
            {
                return GetComponent<AudioSource>() != null && GetComponent<AudioSource>().isPlaying;
            }
        }

        /// <summary>
        /// Dereferences CurrentSong for the analytics entry, so a current song must be selected
        /// before calling. Both outputs are stopped first so that only one source plays.
        /// </summary>
        public void playAudio()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Track Name", CurrentSong.artist + ";" + CurrentSong.name);
            PluginWrapper.Instance.LogFlurryEvent("PlayLibraryTrack", dict);

            stopAudio();

			if (!isPlayingDefaultSong())
			{
                if (songIndex >= 0 && songIndex < songs.Count)
                {
                    Song song = songs[songIndex];
                    Singleton<PGMPPlayerBridge>.Instance.PlayAudio(song.id);
                }

                return;
			}

            if (GetComponent<AudioSource>() != null)
                GetComponent<AudioSource>().Play();
        }

        /// <summary>
        /// Stops both the bridge and the AudioSource, whichever is active.
        /// </summary>
        public void stopAudio()
        {
            Singleton<PGMPPlayerBridge>.Instance.StopCurrentAudio();

            if (GetComponent<AudioSource>() != null)
                GetComponent<AudioSource>().Stop();
        }

        /// <summary>
        /// Also stops the end-detection coroutine, which waits a fixed time and would otherwise
        /// fire while paused.
        /// </summary>
        public void pauseAudio()
        {
            Singleton<PGMPPlayerBridge>.Instance.PauseCurrentAudio();

            if (GetComponent<AudioSource>() != null)
                GetComponent<AudioSource>().Pause();

            if (songEndThread != null)
                StopCoroutine(songEndThread);
        }

        /// <summary>
        /// For bridge tracks only the bridge is resumed and the method returns, so no end-detection
        /// coroutine is started here.
        /// </summary>
        public void resumeAudio()
        {
            if (!isPlayingDefaultSong())
            {
                Singleton<PGMPPlayerBridge>.Instance.ResumeCurrentAudio();
                return;
            }

            if (GetComponent<AudioSource>() != null)
                GetComponent<AudioSource>().Play();

            if (songEndThread != null)
                StopCoroutine(songEndThread);

            // Schedules the end from the remaining time, e.g. a length of 200000 ms and a position
            // of 50000 ms give a wait of 150 s.
            songEndThread = detectSongEnd((this.getAudioLength() - this.getAudioTime()) / 1000.0f);
            StartCoroutine(songEndThread);
        }

        /// <summary>
        /// Returns milliseconds in both branches: the bridge value is cast as is, and the clip
        /// length in seconds is multiplied by 1000 (180.5 s gives 180500).
        /// </summary>
        public float getAudioLength()
        {
            if (!isPlayingDefaultSong())
            {
                return (float)Singleton<PGMPPlayerBridge>.Instance.GetTotalTime();
            }
            else
            {
                if (GetComponent<AudioSource>() != null)
                    return GetComponent<AudioSource>().clip.length * 1000;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Same units as getAudioLength, so the two values can be subtracted directly.
        /// </summary>
        public float getAudioTime()
        {
            if (!isPlayingDefaultSong())
            {
                return (float)Singleton<PGMPPlayerBridge>.Instance.GetCurrentTime();
            }
            else
            {
                if (GetComponent<AudioSource>() != null)
                    return GetComponent<AudioSource>().time * 1000;
                else
                    return 0;
            }
        }

		/// <summary>
		/// Sent as a query parameter by GetChordDataFromServer, which masks it with asterisks
		/// before logging the URL.
		/// </summary>
		public static string jamn_api_key = "YOUR_JAMN_API_KEY";

        /// <summary>
        /// Selecting the song that is already playing toggles it off. Any other valid index becomes
        /// current, has its chords supplied, and starts playing; afterwards the next song's stored
        /// key may be re-estimated.
        /// </summary>
        public void Play(int index)
        {
            Debug.Log("Play song with index: " + index);
            // Out-of-range indices are ignored and leave the current state unchanged.
            if ((index < 0) || (index >= songs.Count))
            {
                return;
            }

            if (songIndex < 0 || songIndex >= songs.Count)
                songIndex = -1;

            if (CurrentSong != null)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // Logs the previous song's position in whole seconds, e.g. 95400 ms becomes 95.
                dict.Add("Session Time", CurrentSong.artist + ";" + CurrentSong.name + ";" + Mathf.RoundToInt(getAudioTime() / 1000.0f));
                PluginWrapper.Instance.LogFlurryEvent("LibraryTrackSessionTime", dict);
            }

            if (index == songIndex && audioIsPlaying())
            {
                Stop();
                PlanetStyleController.Instance.SetSkyColorToDefault();
            }
            else
            {
                songIndex = index;
                lastSongIndex = index;

				// Default songs take their clip from DefaultSongs at the same index before
				// playback starts.
				if (CurrentSong.filepath == DEFAULT_SONG_NAME)
					GetComponent<AudioSource>().clip = DefaultSongs[index];

				// Chords already in memory need no lookup, so listeners are told straight away.
				if (CurrentSong.chords != null)
				{
					if (OnSongAnalyzed != null)
					    OnSongAnalyzed();
				}
                else
                {
                    // Cache name: songs with id 0 are keyed by name ("default_song_<name>_chord"),
                    // others by id (id 123 gives "123_chord").
                    string fileName;
                    if (CurrentSong.id == 0)
                    {
                        fileName = "default_song_" + CurrentSong.name + "_chord";
                    }
                    else
                    {
                        fileName = CurrentSong.id + "_chord";
                    }
                    if (FileManager.CheckIfFileExist(fileName))
                    {
                        ChordFileManager.ReadChordFile(fileName, out CurrentSong.chords);
                        if (OnSongAnalyzed != null)
                            OnSongAnalyzed();
                    }
                    else
				    {
					    // With no cache and no network, the chords stay null but OnSongAnalyzed is
					    // still raised so listeners are not left waiting.
					    if (AppDataManager.IsNetworkReachable)
					    {
						    // Only one chord request runs at a time; starting a new one stops the
						    // previous request.
						    if (getChordDataThread != null)
							    StopCoroutine(getChordDataThread);

						    getChordDataThread = GetChordDataFromServer(CurrentSong);
						    StartCoroutine(getChordDataThread);
					    }
					    else
					    {
						    if (OnSongAnalyzed != null)
							    OnSongAnalyzed();
					    }
				    }
                }

                // Playback starts without waiting for the chord download coroutine, which finishes
                // later and raises OnSongAnalyzed itself.
                playCurrentSong();

				// Looks at the next song's id-based key file; a stored value of "Unknown" triggers
				// a new key estimate through ItunesMusic.getKeyData.
				if (index + 1 < songs.Count)
				{
                    Song nextSong = songs[index + 1];
					string keyFileString = nextSong.id + "_key";
					string fileContent;
					if (FileManager.CheckIfFileExist(keyFileString) && FileManager.ReadTextFile(keyFileString, out fileContent) && fileContent == "Unknown")
					{
						IEnumerator estimateKeyThread = ItunesMusic.getKeyData(nextSong, true);
						StartCoroutine(estimateKeyThread);
					}
				}
            }
        }

        /// <summary>
        /// Default songs get no success callback from the bridge, so success is signaled directly
        /// to raise OnSongPlay and start end detection; bridge songs get it from
        /// PlayAudioDidSuccessEvent.
        /// </summary>
        private void playCurrentSong()
        {
            playAudio();
			if (isPlayingDefaultSong())
            	playAudioDidSuccess(string.Empty);
        }

        /// <summary>
        /// Clears the selection and cancels end detection, so no automatic advance happens after an
        /// explicit stop.
        /// </summary>
        public void Stop()
        {
            stopAudio();
            songIndex = -1;

            if (songEndThread != null)
                StopCoroutine(songEndThread);

            if (OnSongStop != null)
                OnSongStop();
        }

        /// <summary>
        /// Passes true so that a missing storage permission shows the permission popup.
        /// </summary>
        public void RefreshSongList()
        {
            ImportSongsFromLibrary(true);
        }

        /// <summary>
        /// Rebuilds the list from scratch: default songs from configuration, optional autoplay, a
        /// permission check, then the native load coroutine, which appends library songs.
        /// </summary>
        public void ImportSongsFromLibrary(bool manuallyRefresh = false)
        {
            _audioImportInProgress = true;

            if (OnAudioImport != null)
                OnAudioImport();

            // Indices into the old list become invalid, so playback and end detection stop
            // together with the clear.
            if (songs != null)
            {
                songs.Clear();
                stopAudio();
                songIndex = -1;
                if (songEndThread != null)
                    StopCoroutine(songEndThread);
            }

            // Expects a JSON object whose "SongList" key holds the default song entries;
            // Dictionary indexing throws if that key is absent.
            List<DefaultSongData> defaultSongDataList = JsonConvert.DeserializeObject<Dictionary<string, List<DefaultSongData>>>(GameSetting.DefaultSongsConfiguration)["SongList"];
			foreach (DefaultSongData defaultSong in defaultSongDataList)
			{
                Song newSong = new Song(DEFAULT_SONG_NAME, defaultSong.Name, defaultSong.Artist, defaultSong.Album, defaultSong.Duration.ToString(), string.Empty, null, null);
                newSong.key = defaultSong.Key;
                newSong.albumArt = Singleton<SpriteDicCenter>.Instance.AlbumArt.GetSpriteByName(defaultSong.AlbumArt);

				// Cross-promotion paths are kept only when the entry is flagged and the COPPA
				// check passes; otherwise the path is empty.
				if (defaultSong.CrossPromotion && PluginWrapper.Instance.IsCOPPAPass)
                {
				        newSong.crossPromotionPath = defaultSong.Android;
                }
                else
                {
                        newSong.crossPromotionPath = string.Empty;
                }
                
				songs.Add (newSong);
			}
            // initialized stays false until OnAudioImported, so this autoplay of the first default
            // song happens only on the first import.
            if (!GameSave.IsTutorial&&GameSave.Music == 1&& !initialized)
            {
                Play(0);
            }
            // Check if permission is granted
            if(PluginWrapper.getAndroidOSVersion()>=23)
            {
                // The first call in the process only sets the flag; later calls perform the check.
                if(!importedWhenInitializingGame)
                {
                    importedWhenInitializingGame = true;
                }else
                {
                    // A non-zero result is treated as not granted.
                    if(Singleton<AppControllerBridge>.Instance.CheckPermissionGranted(permissionStr)!=0)
                    {
                        // Only a manual refresh asks the user; automatic imports continue without
                        // the popup.
                        if(manuallyRefresh)
                        {
                            // The returns in this callback only leave the delegate; the load
                            // coroutine below is started regardless of the outcome.
                            PopupManager.Instance.ShowMusicLibraryPermissionPopup(delegate {
                                if(Singleton<AppControllerBridge>.Instance.CheckShouldShowRequestPermissionRationale(permissionStr))
                                {
                                    storagePermissionGetter.GetPermission();
                                    while(AndroidPermissionsGetter.isCheckingPermission)
                                    {
                                        //do nothing
                                    }
                                    if(!storagePermissionGetter.isPermissionGranted)
                                    {
                                        _audioImportInProgress = false;
                                        return;
                                    }
                                }else
                                {
                                    // When no rationale is to be shown, the user is sent to the
                                    // system settings instead of being asked again.
                                    Singleton<AppControllerBridge>.Instance.RedirectToNativeSettingApp();
                                    _audioImportInProgress = false;
                                    return;
                                }
                            }, false);
                        }
                    }
                }
            }
			// A running load is stopped first so that two coroutines do not append to the same
			// list.
			if (importThread != null)
				StopCoroutine(importThread);

			importThread = loadSongFromNative();
			StartCoroutine(importThread);
            // Cleared as soon as the coroutine starts; completion is signaled by
            // OnAudioImportSucceed instead.
            _audioImportInProgress = false;
        }

        /// <summary>
        /// Subscribed in OnEnable but does nothing; the permission result is read from
        /// storagePermissionGetter.
        /// </summary>
        public void OnRequestPermissionComplete( bool result, int reason )
        {
        }

        /// <summary>
        /// Queries the chord service by name, artist and album, with an album of "unknown" in any
        /// case sent as empty. It parses the chord list out of the response text, caches any chords
        /// found, and always raises OnSongAnalyzed at the end.
        /// </summary>
        public IEnumerator GetChordDataFromServer(Song song)
        {
			Debug.Log("start get chord data from jamn api");
            Debug.Log("GetChordDataFromServer");
            var www = default(WWW);
			string url = "https://playerapi.getjamn.com/v1/query_song?api_key=" + jamn_api_key 
				       + "&name=" + WWW.EscapeURL(song.name, System.Text.Encoding.UTF8) + "&artist=" + WWW.EscapeURL(song.artist, System.Text.Encoding.UTF8) 
                       + "&album=" + (song.album.ToLower() == "unknown" ? string.Empty : WWW.EscapeURL(song.album, System.Text.Encoding.UTF8));

            // Assigned before the request, so even after a failure the song holds a non-null empty
            // list and later Play calls raise OnSongAnalyzed without querying again.
            song.chords = new List<Chord>();

            Debug.Log(string.IsNullOrEmpty(jamn_api_key) ? url : url.Replace(jamn_api_key, "***"));
            try
            {
                www = new WWW(url);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString() + ": " + ex.Message);
            }
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("parsing chord data");
                string result = www.text;
                // 9 is the length of the matched prefix, so the substring starts at the chord text
                // and ends where "distinct_chord" begins (length clamped to 0).
                int chordPosition = result.IndexOf("chord\": \"") + 9;
				// Splits on the two-character escape sequence backslash-n as it appears in the raw
				// response, not on real line breaks.
				string[] chordList = result.Substring(chordPosition, Math.Max(0, result.IndexOf("\"distinct_chord\"") - chordPosition)).Split(new string[] { "\\n" }, StringSplitOptions.None);
                string[] chordInfo = null;
                // skip the trailing empty entry
                for (var i = 0; i < chordList.Length - 1; i++)
                {
                    chordInfo = chordList[i].Split(new string[] { ";" }, StringSplitOptions.None);
                    // Entries marked "N" are skipped; other entries are split into index, chord
                    // name, start and end.
                    if (chordInfo[1] == "N")   // no chord
                        continue;

					// InvariantCulture keeps '.' as the decimal separator on any device locale.
					// The fourth field loses its last three characters before parsing, e.g.
					// "14.0123" becomes 14.0.
					song.chords.Add(new Chord(byte.Parse(chordInfo[0]), chordInfo[1], float.Parse(chordInfo[2], CultureInfo.InvariantCulture), float.Parse(chordInfo[3].Substring(0, Math.Max(0, chordInfo[3].Length - 3)), CultureInfo.InvariantCulture)));
                    chordInfo = null;
                }
                chordList = null;
                Debug.Log("Song's data is loaded.");

                var chordData = song.chords;
				if (chordData.Count > 0)
				{
                    string fileName;
                    if (song.id == 0)
                    {
                        fileName = "default_song_" + song.name + "_chord";
                    }
                    else
                    {
                        fileName = song.id + "_chord";
                    }
                    // Written under the same name Play checks, so the next Play reads this file
                    // instead of querying.
                    ChordFileManager.WriteChordFile(fileName, chordData);
				}
				
            }
            else
            {
                Debug.Log("[GetChordDataFromServer]" + www.error);
            }
            www.Dispose();
            www = null;

            // Raised on success and on error alike.
            if (OnSongAnalyzed != null)
                OnSongAnalyzed();
        }

        /// <summary>
        /// DestroyImmediate removes only this component from a duplicate object; the GameObject
        /// stays.
        /// </summary>
        void Awake()
        {
            if (Instance)
            {
                Debug.Log("Removed duplicated script \"" + this.name + "\" on object \"" + gameObject.name + "\".");
                DestroyImmediate(this);
                return;
            }
            Instance = this;

            songs = new List<Song>();
            storagePermissionGetter = new AndroidPermissionsGetter(permissionStr);
        }

        void Start()
        {
            // PlanetController is started explicitly here, before any import or autoplay begins.
            PlanetController.Instance.Start();

            // skip audio import during tutorial
            if (!GameSave.IsTutorial)
                ImportSongsFromLibrary();
        }

        /// <summary>
        /// Clears album art only for library songs, from index DefaultSongs.Length onward, so the
        /// default songs keep their sprites.
        /// </summary>
        void didReceieveMemoryWaring(string msg)
        {
            // Workaround method for freeing external album art memory when receieving the memory warning without unloading the default songs
            if (AppDataManager.DidReceieveMemoryWaring)
            {
                for (int i = Instance.DefaultSongs.Length; i < songs.Count; i++)
                {
                    songs[i].albumArt = null;
                }
            }
        }

        /// <summary>
        /// Bridge and permission callbacks are attached only while enabled, so a disabled player
        /// ignores them.
        /// </summary>
        void OnEnable()
        {
            PGMPPlayerBridge.PlayAudioDidSuccessEvent += playAudioDidSuccess;
            PGMPPlayerBridge.PlayAudioDidFailEvent += playAudioDidFail;
            PGMPPlayerBridge.AudioListDidChangeEvent += audioListDidChange;
            AppControllerBridge.DidReceiveMemoryWarningEvent += didReceieveMemoryWaring;
            AndroidPermissionsGetter.OnRequestPermissionComplete += OnRequestPermissionComplete;
            OnAudioImportSucceed += OnAudioImported;
        }

        void OnDisable()
        {
            PGMPPlayerBridge.PlayAudioDidSuccessEvent -= playAudioDidSuccess;
            PGMPPlayerBridge.PlayAudioDidFailEvent -= playAudioDidFail;
            PGMPPlayerBridge.AudioListDidChangeEvent -= audioListDidChange;
            AppControllerBridge.DidReceiveMemoryWarningEvent -= didReceieveMemoryWaring;
            AndroidPermissionsGetter.OnRequestPermissionComplete -= OnRequestPermissionComplete;
            OnAudioImportSucceed -= OnAudioImported;
        }

        /// <summary>
        /// Marks the player initialized, then assigns stored keys to library songs; with network
        /// access, songs with no key file are sent out for key lookup.
        /// </summary>
        void OnAudioImported()
        {
            initialized = true;

            Debug.Log("The song list is imported.(" + songs.Count.ToString() + ")");

			// Get song music meta data key
			if (AppDataManager.IsNetworkReachable)
			{
				List<Song> noMusicMetaDataSongs = new List<Song>();
				for (int i = defaultSongNumber; i < songs.Count; i++)
				{
					string keyFileString;
					if (songs[i].id == 0)
					{
						keyFileString = "default_song_" + songs[i].name + "_key";
					}
					else 
					{
						keyFileString = songs[i].id + "_key";
					}

                    // An existing key file is used as is; a missing one queues the song for
                    // lookup.
                    if (FileManager.CheckIfFileExist(keyFileString))
					{
						
						if (FileManager.ReadTextFile(keyFileString, out musicMetaDataContent))
						{
							songs[i].key = musicMetaDataContent;
						}
					}
					else
					{
						noMusicMetaDataSongs.Add(songs[i]);
					}
				}

                // Batches of ten: 25 queued songs give batches starting at 0 and 10 (20 <= 15
                // fails), then the remainder 5 as GetRange(20, 5); 20 songs give two batches and
                // no remainder.
                var step = 10;
                for (var i = 0; i <= noMusicMetaDataSongs.Count - step; i += step)
                {
                    StartCoroutine(ItunesMusic.getKeyDataOfMultipleSongs(noMusicMetaDataSongs.GetRange(i, step), true));
                }
                var remainder = noMusicMetaDataSongs.Count % step;
                if (remainder > 0)
					StartCoroutine(ItunesMusic.getKeyDataOfMultipleSongs(noMusicMetaDataSongs.GetRange(noMusicMetaDataSongs.Count - remainder, remainder), true));
			}
			else
			{
				// Offline, only cached keys are applied; songs without files keep their current
				// key.
				for (int i = defaultSongNumber; i < songs.Count; i++)
				{
					string keyFileString;
					if (songs[i].id == 0)
					{
						keyFileString = "default_song_" + songs[i].name + "_key";
					}
					else
					{
						keyFileString = songs[i].id + "_key";
					}
					if (FileManager.CheckIfFileExist(keyFileString) && FileManager.ReadTextFile(keyFileString, out musicMetaDataContent))
					{
						songs[i].key = musicMetaDataContent;
					}
				}
			}

            if (MusicPlayerPopUp.instance != null)
            {
                MusicPlayerPopUp.instance.RefreshTable();
            }
        }

        /// <summary>
        /// Retries the whole import, including the rebuild of the default songs, until the retries
        /// run out.
        /// </summary>
        void OnAudioImportFailed()
        {
            if ((importRetry -= 1) >= 0)
                ImportSongsFromLibrary();
            else
                Debug.Log("Failed to load song list.");
        }

        /// <summary>
        /// Runs for bridge songs through PGMPPlayerBridge.PlayAudioDidSuccessEvent and for default
        /// songs through playCurrentSong; any earlier end timer is replaced.
        /// </summary>
        void playAudioDidSuccess(string msg)
        {
            if (OnSongPlay != null)
                OnSongPlay();

            if (songEndThread != null)
                StopCoroutine(songEndThread);

            songEndThread = detectSongEnd((this.getAudioLength() - this.getAudioTime()) / 1000.0f);
            StartCoroutine(songEndThread);
        }

        void playAudioDidFail(string msg)
        {
            Debug.Log("load audio fail. " + msg);
            // Clearing the index stops later calls from routing to a song that failed to load.
            songIndex = -1;
        }

        /// <summary>
        /// Any change in the device library triggers a full re-import, which also rebuilds the
        /// default songs.
        /// </summary>
        void audioListDidChange(string msg)
        {
            stopAudio();
            songIndex = -1;
            ImportSongsFromLibrary();
        }

        /// <summary>
        /// Calls a static Java method with the activity and copies each element of the returned
        /// string array through JNI. Each element's local reference is deleted right away so that
        /// long lists stay within JNI's local reference limit.
        /// </summary>
        string[] getListFromJava(AndroidJavaClass jCls, AndroidJavaObject jObj, string functionName)
        {
            AndroidJavaObject jTempObj = jCls.CallStatic<AndroidJavaObject>(functionName, jObj);

            var pStr = jTempObj.GetRawObject();
            var len = AndroidJNI.GetArrayLength(pStr);

            string[] strArray = new string[len];

            for (int i = 0; i < len; i++)
            {
                var s = AndroidJNI.GetObjectArrayElement(pStr, i);
                strArray[i] = AndroidJNI.GetStringUTFChars(s);
                AndroidJNI.DeleteLocalRef(s);
            }

            jTempObj.Dispose();
            return strArray;
        }

        /// <summary>
        /// Builds songs from five arrays that the Java utility returns and that are read as aligned
        /// by index. Only .mp3 or .ogg paths whose duration reaches the threshold are kept. After
        /// an exception the fail event is raised; the arrays stay null, the loop is skipped, and
        /// the success event is still raised at the end.
        /// </summary>
        IEnumerator loadSong_Android()
        {
            string[] songsNames = null;
            string[] artistsNames = null;
            string[] albumsNames = null;
            string[] filepaths = null;
            string[] durations = null;

            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass musicClass = new AndroidJavaClass("com.calvinor.util.MusicUtils");
                songsNames = getListFromJava(musicClass, jo, "getMusicTitleList");
                artistsNames = getListFromJava(musicClass, jo, "getMusicArtistList");
                albumsNames = getListFromJava(musicClass, jo, "getMusicAlbumList");
                filepaths = getListFromJava(musicClass, jo, "getMusicPathList");
                durations = getListFromJava(musicClass, jo, "getMusicDurationList");
                musicClass.Dispose();
                jo.Dispose();
                jc.Dispose();
                musicClass = null;
                jo = null;
                jc = null;
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString() + "\n" + ex.Message);

                if (OnAudioImportFail != null)
                    OnAudioImportFail();
            }

            if (filepaths != null)
            {
                Debug.Log("**************** The total number of searched songs is: " + filepaths.Length.ToString());
                for (int i = 0; i < filepaths.Length; i++)
                {
                    Debug.Log("**************** [" + (i + 1).ToString() + "/" + filepaths.Length + "]" + "The duration of " + songsNames[i] + " is: " + durations[i]);

                    // A case-sensitive search anywhere in the path, so ".MP3" does not match.
                    int extension = filepaths[i].LastIndexOf(".mp3");
                    if (extension == -1)
                        extension = filepaths[i].LastIndexOf(".ogg");
                    if (extension == -1)
                        continue;

                    // No upper duration limit
                    if (uint.Parse(durations[i]) >= IMPORT_DURATION_THRESHOLD)
                    {
                        Debug.Log("==== Song id: " + songs.Count.ToString() + "\n" +
                                "==== Song name: " + songsNames[i] + "\n" +
                                "==== Artist name: " + artistsNames[i] + "\n" +
                                "==== Album name: " + albumsNames[i] + "\n" +
                                "==== File path: " + filepaths[i] + "\n" +
                                "==== Duration: " + durations[i] + "\n" +
                                "====================================");

                        songs.Add(new Song(filepaths[i], songsNames[i], artistsNames[i], albumsNames[i], durations[i], string.Empty, null, null));

                        if (MusicPlayerPopUp.instance != null)
                        {
                            // i counts every entry, skipped ones included, so the table refreshes
                            // when index 5 or any multiple of 30 is added.
                            if (i == 5 || i % 30 == 0)
                                MusicPlayerPopUp.instance.RefreshTable();
                        }

                        // Waits one frame per added song to spread the list build across frames.
                        yield return 1;
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            Debug.Log("**************** Imported " + songs.Count.ToString() + " songs.");
            songsNames = null;
            artistsNames = null;
            albumsNames = null;
            filepaths = null;
            durations = null;
			// workaround for first time import if user deny permission but later give the permission, so that old songs musics only load songs when import process is finished correctly 
			if(OnAudioImportSucceed != null)
				OnAudioImportSucceed();
        }

        /// <summary>
        /// Reads the bridge's song list as a URL-escaped JSON array of string maps, builds a track
        /// from each, logs and skips entries that fail, then appends one song per frame. An empty
        /// string ends the coroutine without OnAudioImportSucceed, so initialized stays false.
        /// </summary>
        IEnumerator loadSongFromNative()
        {
            List<MediaPlayerTrack> results = new List<MediaPlayerTrack>();
            string jsonStr = Singleton<PGMPPlayerBridge>.Instance.GetAllSongsData();
            if (string.IsNullOrEmpty(jsonStr))
            {
                yield break;
            }

            string unescapedStr = WWW.UnEscapeURL(jsonStr);
            List<Dictionary<string, string>> songDict = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(unescapedStr);
            for (int i = 0; i < songDict.Count;++i )
            {
                try
                {
                    MediaPlayerTrack track = new MediaPlayerTrack(songDict[i]);
                    results.Add(track);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.GetType().ToString() + "\n" + ex.Message);
                }
            }

            if (results != null)
            {
                for (int i = 0; i < results.Count; ++i)
                {
                    songs.Add(new Song(results[i].id, results[i].assetURL, results[i].title, results[i].artist, results[i].album, results[i].duration.ToString()));
                    yield return 1;
                }
            }

            if (OnAudioImportSucceed != null)
                OnAudioImportSucceed();
        }

        /// <summary>
        /// Waits the given seconds, raises OnSongEnd, then plays the next index, wrapping to 0:
        /// with 5 songs, index 4 is followed by 0.
        /// </summary>
        IEnumerator detectSongEnd(float time)
        {
            Debug.Log("detectSongEnd " + time);
            yield return new WaitForSeconds(time);
            Debug.Log("detectSongEnd");

            if (OnSongEnd != null)
                OnSongEnd();

            GetComponent<AudioSource>().Stop();

            Play(songIndex + 1 >= songs.Count ? 0 : songIndex + 1);
        }
    }
}
