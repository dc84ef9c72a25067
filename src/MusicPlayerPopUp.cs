/*
 * Shows a song picker with three tabs (the device library, a store chart or search list, and a
 * recommended list), and one data source serves all three tables. SetCategory picks the active
 * list, switches which table and highlight is visible, and fetches a remote list when it is empty.
 * The row-count, height and cell callbacks then branch on activeSongList to answer for the table
 * that is shown. In the library tab, the row count also filters songs by the search text into
 * searchResult, and cell creation maps visible rows through it. Player events reload the library
 * table, and scroll offsets are saved on close and restored on show.
 */
using System;
using System.Collections.Generic;
using DalriTra;
using CalviNor;
using Tacticsoft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MusicPlayerPopUp : SimplePopup, ITableViewDataSource
{
	public const float ProgressBarMax = 185f;

	/// <summary>
	/// Points at the most recently awakened popup, assigned in Awake so other code can reach the
	/// live instance.
	/// </summary>
	public static MusicPlayerPopUp instance;

	[SerializeField]
	private TableViewCell _libSongTableCell;

	[SerializeField]
	private TableViewCell _strSongTableCell;

	[SerializeField]
	private TableViewCell _recommendedSongTableCell;

	[SerializeField]
	private TableView _libSongTable;

	[SerializeField]
	private TableView _strSongTable;

	[SerializeField]
	private TableView _recommendedSongTable;

	[SerializeField]
	private GameObject itunesButton;

	[SerializeField]
	private ImageSetter itunesButtonGlow;

	[SerializeField]
	private GameObject libraryButton;

	[SerializeField]
	private ImageSetter libraryButtonGlow;

	[SerializeField]
	private GameObject ourLikesButton;

	[SerializeField]
	private ImageSetter ourlikesButtonGlow;

	[SerializeField]
	private Sprite[] songBgSprite;

	public InputField SearchBar;

	[SerializeField]
	private RectTransform bottomLine;

	[SerializeField]
	private Text regionName;

	[SerializeField]
	private GameObject decoration;

	public Sprite defaultAlbumArt;

	/// <summary>
	/// Indices into MusicPlayerNew songs that match the search text; rebuilt on every library row
	/// count and read by GetCellForRowInTableView to map visible rows to songs.
	/// </summary>
	private List<int> searchResult;

	private bool isPlayingGame;

	/// <summary>
	/// Every data-source callback branches on this, so it should be changed through SetCategory to
	/// keep the visible table in step.
	/// </summary>
	public MusicPlayerPopUp.SongListCategory activeSongList;

	/// <summary>
	/// Built once in Start and reused for every store or recommended preview; only its song is
	/// replaced on each selection.
	/// </summary>
	private ItunesPreviewPopupParams ItunesPreviewPopupParam;

	/// <summary>
	/// Scroll offsets are copied here in CloseThisPopup and written back in PopupDidShow, so each
	/// tab reopens where it was left.
	/// </summary>
	private float _libSongTableScrollY;

	private float _strSongTableScrollY;

	private float _recommendedSongTableScrollY;

	private ScrollRect scrollRectSongLibrary;

	/// <summary>
	/// Set to false while the library list scrolls fast and to true otherwise; see onValueChanged.
	/// </summary>
	public bool ShouldLoadAlbumArt;

	public Sprite[] SongBgSprite
	{
		get
		{
			return songBgSprite;
		}
	}

	/// <summary>
	/// Sets the static instance before base.Awake, shows the decoration in place of the top
	/// buttons, and caches the library ScrollRect that OnEnable subscribes to.
	/// </summary>
	protected override void Awake()
	{
		instance = this;
		base.Awake();
		ShowTopButtons(false);
		searchResult = new List<int>();
		scrollRectSongLibrary = _libSongTable.GetComponent<ScrollRect>();
	}

	protected void Start()
	{
		// All three tables ask this popup for rows; activeSongList decides which list each answer
		// describes.
		_libSongTable.dataSource = this;
		_strSongTable.dataSource = this;
		_recommendedSongTable.dataSource = this;
		ItunesPreviewPopupParam = new ItunesPreviewPopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.ItunesPreviewPopup));
		// Dismissing a preview stops the streamed audio.
		ItunesPreviewPopupParam.simpleDismissAction = Singleton<PGAudioStreamPlayerBridge>.Instance.StopCurrentAudio;
	}

	/// <summary>
	/// The decoration and the top buttons are shown exclusively: one is visible when the other is
	/// hidden.
	/// </summary>
	public void ShowTopButtons(bool show)
	{
		decoration.SetActive(!show);
		itunesButton.SetActive(show);
		libraryButton.SetActive(show);
	}

	public override void Init(PopupParams parameters)
	{
		base.Init(parameters);
		// On Android API 23 or higher during the tutorial, storage permission is requested and the
		// library is imported only if it was granted.
		if (PluginWrapper.getAndroidOSVersion() >= 23 && GameSave.IsTutorial)
		{
			MusicPlayerNew.storagePermissionGetter.GetPermission();
			// Spins until the permission getter clears its checking flag before reading the
			// result.
			while (AndroidPermissionsGetter.isCheckingPermission)
			{
			}
			if (MusicPlayerNew.storagePermissionGetter.isPermissionGranted)
			{
				MusicPlayerNew.Instance.ImportSongsFromLibrary(false);
			}
		}
	}

	public override void PopupDidShow()
	{
		base.PopupDidShow();
		RefreshTable();
		ResetTableViewScrollPosition();
	}

	public void ShowGuide()
	{
		// Closes this popup first, then opens settings and triggers its bottom button with index
		// 10.
		CloseThisPopup();
		PopupManager.Instance.showPopup(new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.SettingPopup)));
		SettingMenu.instance.onClickBottomButton(10);
	}

	public override void CloseThisPopup()
	{
		base.CloseThisPopup();
		SaveTableViewScrollPosition();
	}

	private void ResetTableViewScrollPosition()
	{
		_libSongTable.scrollY = _libSongTableScrollY;
		_strSongTable.scrollY = _strSongTableScrollY;
		_recommendedSongTable.scrollY = _recommendedSongTableScrollY;
	}

	private void SaveTableViewScrollPosition()
	{
		_libSongTableScrollY = _libSongTable.scrollY;
		_strSongTableScrollY = _strSongTable.scrollY;
		_recommendedSongTableScrollY = _recommendedSongTable.scrollY;
	}

	private void OnEnable()
	{
		MusicPlayerNew.OnSongPlay += OnSongPlay;
		MusicPlayerNew.OnSongStop += OnSongStop;
		MusicPlayerNew.OnSongAnalyzed += OnSongAnalyzed;
		scrollRectSongLibrary.onValueChanged.AddListener(onValueChanged);
		// This listener is an anonymous delegate, so OnDisable removes it with RemoveAllListeners
		// instead of by reference.
		SearchBar.onEndEdit.AddListener(delegate
		{
			OnSearchBarInputEnds();
		});
	}

	private void onValueChanged(Vector2 normalizedPosition)
	{
		// Example: a vertical velocity of -1500 has magnitude above 1000, so album art loading
		// pauses; at 800 it resumes.
		if (Mathf.Abs(scrollRectSongLibrary.velocity.y) > 1000f)
		{
			ShouldLoadAlbumArt = false;
		}
		else
		{
			ShouldLoadAlbumArt = true;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		MusicPlayerNew.OnSongPlay -= OnSongPlay;
		MusicPlayerNew.OnSongStop -= OnSongStop;
		MusicPlayerNew.OnSongAnalyzed -= OnSongAnalyzed;
		SearchBar.onEndEdit.RemoveAllListeners();
		scrollRectSongLibrary.GetComponent<ScrollRect>().onValueChanged.RemoveListener(onValueChanged);
		StopAllCoroutines();
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		// If the library tab is active but MusicPlayerNew.Instance is missing, control falls
		// through to the last return and counts the recommended list.
		if (activeSongList == MusicPlayerPopUp.SongListCategory.library && MusicPlayerNew.Instance)
		{
			if (searchResult != null)
			{
				searchResult.Clear();
			}
			if (SearchBar.text.Length > 0)
			{
				for (int i = 0; i < MusicPlayerNew.Instance.Songs.Count; i++)
				{
					Song songAtIndex = MusicPlayerNew.Instance.GetSongAtIndex(i);
					// Case-insensitive substring match on name, artist or album; null songs are
					// skipped. Example: "beat" matches the artist "The Beatles".
					if (!(songAtIndex == null) && (songAtIndex.name.ToLower().Contains(SearchBar.text.ToLower()) || songAtIndex.artist.ToLower().Contains(SearchBar.text.ToLower()) || songAtIndex.album.ToLower().Contains(SearchBar.text.ToLower())))
					{
						searchResult.Add(i);
					}
				}
				// With search text, the row count is the number of matches, which is 0 when
				// nothing matches.
				return searchResult.Count;
			}
			return MusicPlayerNew.Instance.Songs.Count;
		}
		if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes)
		{
			return ItunesMusic.instance.songs.Count;
		}
		return Parsing.instance.topList.Count;
	}

	/// <summary>
	/// Every row in a list takes the height of that list's prefab cell.
	/// </summary>
	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		if (activeSongList == MusicPlayerPopUp.SongListCategory.library)
		{
			return (_libSongTableCell.transform as RectTransform).rect.height;
		}
		if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes)
		{
			return (_strSongTableCell.transform as RectTransform).rect.height;
		}
		return (_recommendedSongTableCell.transform as RectTransform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		TableViewCell tableViewCell;
		if (activeSongList == MusicPlayerPopUp.SongListCategory.library)
		{
			// Looks for a pooled cell by the prefab's reuse identifier and instantiates a fresh
			// copy of the prefab only when none is free.
			tableViewCell = tableView.GetReusableCell(_libSongTableCell.reuseIdentifier);
		}
		else if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes)
		{
			tableViewCell = tableView.GetReusableCell(_strSongTableCell.reuseIdentifier);
		}
		else
		{
			tableViewCell = tableView.GetReusableCell(_recommendedSongTableCell.reuseIdentifier);
		}
		if (tableViewCell == null)
		{
			if (activeSongList == MusicPlayerPopUp.SongListCategory.library)
			{
				tableViewCell = UnityEngine.Object.Instantiate(_libSongTableCell);
			}
			else if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes)
			{
				tableViewCell = UnityEngine.Object.Instantiate(_strSongTableCell);
			}
			else
			{
				tableViewCell = UnityEngine.Object.Instantiate(_recommendedSongTableCell);
			}
		}
		// While a library search has matches, the visible row becomes the song's index in the full
		// list; for example, row 1 with searchResult [4, 9] becomes 9, and the cell's name and row
		// number use that index.
		if (searchResult != null && searchResult.Count > 0 && activeSongList == MusicPlayerPopUp.SongListCategory.library)
		{
			row = searchResult[row];
		}
		tableViewCell.gameObject.name = tableViewCell.GetType().Name + "_" + row;
		tableViewCell.SetRowNumber(row);
		return tableViewCell;
	}

	public void ReloadList()
	{
		switch (activeSongList)
		{
		case MusicPlayerPopUp.SongListCategory.library:
			// The library list is not refreshed while an import is still running.
			if (!MusicPlayerNew.Instance.AudioImportInProgress)
			{
				MusicPlayerNew.Instance.RefreshSongList();
			}
			break;
		case MusicPlayerPopUp.SongListCategory.itunes:
			ReloadSongList(ItunesMusic.instance.GetTopSongList);
			break;
		default:
			ReloadSongList(Parsing.instance.loadSongList);
			break;
		}
	}

	public void SelectSong(int index)
	{
		GameSave.Music = 1;
		if (activeSongList == MusicPlayerPopUp.SongListCategory.library)
		{
			MusicPlayerNew.Instance.Play(index);
		}
		else if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes)
		{
			// Remembers the playing song's index, then stops playback before the preview popup is
			// queued.
			ItunesPreviewPopup.indexOfResumedSong = MusicPlayerNew.Instance.SongIndex;
			MusicPlayerNew.Instance.Stop();
			MenuController.Instance.HideMenu();
			Song song = ItunesMusic.instance.songs[index];
			ItunesPreviewPopupParam.song = song;
			PopupManager.Instance.AddPopupToQueueAndShow(ItunesPreviewPopupParam);
			CloseThisPopup();
		}
		else
		{
			ItunesPreviewPopup.indexOfResumedSong = MusicPlayerNew.Instance.SongIndex;
			MusicPlayerNew.Instance.Stop();
			MenuController.Instance.HideMenu();
			Song song = Parsing.instance.topList[index];
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Analytics event whose value is the artist and the track name joined by a semicolon.
			dictionary.Add("Track Name", song.artist + ";" + song.name);
			PluginWrapper.Instance.LogFlurryEvent("OurLikesTrack", dictionary);
			ItunesPreviewPopupParam.song = song;
			PopupManager.Instance.AddPopupToQueueAndShow(ItunesPreviewPopupParam);
			CloseThisPopup();
		}
	}

	private void OnSongPlay()
	{
		// Only the library table reloads on play and stop events, whichever tab is active.
		_libSongTable.ReloadData();
	}

	private void OnSongStop()
	{
		_libSongTable.ReloadData();
	}

	private void OnSongAnalyzed()
	{
		RefreshTable();
	}

	private void ReloadSongList(MethodVoid reloadList)
	{
		// Without a network, only a warning is shown and the loading popup never opens.
		if (!AppDataManager.IsNetworkReachable)
		{
			PopupManager.Instance.showNoInternetWarning();
			return;
		}
		PopupManager.Instance.ShowLoadingPopup(false, null, true, 10);
		// The loader runs at once in the editor or when the country code is known; otherwise it is
		// passed as the callback of the country-code lookup.
		if (Application.isEditor)
		{
			reloadList();
		}
		else if (Singleton<GetCountryCodeBridge>.Instance.CountryCodeFound)
		{
			reloadList();
		}
		else
		{
			Singleton<GetCountryCodeBridge>.Instance.GetCountryCode(reloadList);
		}
	}

	public void RefreshTable()
	{
		if (activeSongList == MusicPlayerPopUp.SongListCategory.library)
		{
			_libSongTable.ReloadData();
		}
		else if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes)
		{
			_strSongTable.ReloadData();
			// The store tab also shows the current country code as its region label.
			regionName.text = Singleton<GetCountryCodeBridge>.Instance.countryCode;
		}
		else
		{
			_recommendedSongTable.ReloadData();
		}
	}

	public void OnSearchBarInputEnds()
	{
		// Library search filters locally through a table reload, which rebuilds searchResult;
		// store search sends the text to the remote search; the recommended tab ignores the search
		// bar.
		if (activeSongList == MusicPlayerPopUp.SongListCategory.library)
		{
			RefreshTable();
		}
		else if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes)
		{
			if (SearchBar.text == null)
			{
				SearchBar.text = string.Empty;
			}
			ItunesMusic.instance.SearchSongsOnItunes(SearchBar.text);
		}
	}

	public void SetCategory(MusicPlayerPopUp.SongListCategory category)
	{
		// Assigned first, because every visibility toggle below and the callbacks behind
		// RefreshTable read it.
		activeSongList = category;
		_libSongTable.transform.parent.gameObject.SetActive(activeSongList == MusicPlayerPopUp.SongListCategory.library);
		_strSongTable.transform.parent.gameObject.SetActive(activeSongList == MusicPlayerPopUp.SongListCategory.itunes);
		_recommendedSongTable.transform.parent.gameObject.SetActive(activeSongList == MusicPlayerPopUp.SongListCategory.hotTracks);
		libraryButtonGlow.SetUIActive(activeSongList == MusicPlayerPopUp.SongListCategory.library);
		itunesButtonGlow.SetUIActive(activeSongList == MusicPlayerPopUp.SongListCategory.itunes);
		ourlikesButtonGlow.SetUIActive(activeSongList == MusicPlayerPopUp.SongListCategory.hotTracks);
		bottomLine.gameObject.SetActive(activeSongList == MusicPlayerPopUp.SongListCategory.itunes);
		// Clearing the text stops the old tab's filter from carrying over to the new one.
		SearchBar.text = string.Empty;
		// Remote lists are fetched only when empty; if they already hold songs, the cached songs
		// are shown.
		if (activeSongList == MusicPlayerPopUp.SongListCategory.itunes && ItunesMusic.instance.songs.Count == 0)
		{
			ReloadSongList(ItunesMusic.instance.GetTopSongList);
		}
		else if (activeSongList == MusicPlayerPopUp.SongListCategory.hotTracks && Parsing.instance.topList.Count == 0)
		{
			ReloadSongList(Parsing.instance.loadSongList);
		}
		// The search bar is hidden only on the hotTracks tab.
		SearchBar.transform.parent.gameObject.SetActive(activeSongList != MusicPlayerPopUp.SongListCategory.hotTracks);
		RefreshTable();
	}

	public TableViewCell GetLibraryCell(int row)
	{
		return _libSongTable.GetCellAtRow(row);
	}

	public void showLibrary()
	{
		SetCategory(MusicPlayerPopUp.SongListCategory.library);
	}

	public void showItunes()
	{
		SetCategory(MusicPlayerPopUp.SongListCategory.itunes);
	}

	public void showMuneris()
	{
		SetCategory(MusicPlayerPopUp.SongListCategory.hotTracks);
	}

	public enum SongListCategory
	{
		library = 0,
		itunes = 1,
		hotTracks = 2
	}
}
