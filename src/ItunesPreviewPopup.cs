/*
 * Previews one song in a popup and plays its stream while the main UI is hidden. Init fills in the
 * labels and album art, starts a planet effect keyed to the song's key, streams the file path, and
 * starts a coroutine that rotates the planet. The back button stops that rotation, shows the main
 * UI again, queues the music player popup and closes this one. Closing clears IsShowing and
 * resumes the player at indexOfResumedSong, and disabling the popup stops the streamed audio.
 */
using UnityEngine;
using System.Collections;
using DalriTra;
using CalviNor;
using System.Collections.Generic;
using UnityEngine.UI;
public class ItunesPreviewPopup : SimplePopup
{
	/// <summary>
	/// Index handed to MusicPlayerNew.Play on close; this class only reads it.
	/// </summary>
	public static int indexOfResumedSong = -1;
	public static bool IsShowing = false;
	
	[SerializeField]
	private RectTransform songNameTransform;
	[SerializeField]
	private RectTransform artistNameTransform;
	[SerializeField]
	private RectTransform albumImage;
	[SerializeField]
	private GameObject keyField;
	[SerializeField]
	private Text major;

	private string streamingUrl;
	private string itunesId;
	private IEnumerator PlanetRotationThread;
	private PopupParams MusicPlayerPopupParam;

	public override void Init (PopupParams parameters)
	{
		// Any other params type only logs an error, and base.Init is never called.
		ItunesPreviewPopupParams popupParams = parameters as ItunesPreviewPopupParams;
		if (popupParams != null)
		{
			Init(popupParams);
		}
		else
		{
			Debug.LogError("Use ItunesPreviewPopupParams");
		}
	}

	public void Init(ItunesPreviewPopupParams parameters)
	{
		GameStartController.Instance.HideMainUI();
		IsShowing = true;

		keyField.SetActive(false);
		itunesId = parameters.song.itunesId;
		streamingUrl = parameters.song.filepath;
		// Titles of 51 or more characters are cut to 50 plus "...".
		if(parameters.song.name.Length < 51)
			songNameTransform.GetComponent<Text>().text = parameters.song.name;
		else
			songNameTransform.GetComponent<Text>().text = parameters.song.name.Substring(0,50) + "...";

		// The artist gets less room when the title is long: with a title under 26 characters, up
		// to 45 artist characters are shown. Otherwise the artist is cut at 18, so a 30-character
		// title with a 20-character artist shows 18 characters plus "...".
		if(parameters.song.name.Length < 26)
		{
			if(parameters.song.artist.Length < 46)
				artistNameTransform.GetComponent<Text>().text = parameters.song.artist;
			else
				artistNameTransform.GetComponent<Text>().text = parameters.song.artist.Substring(0,45) + "...";
		}
		else
		{
			if(parameters.song.artist.Length < 19)
				artistNameTransform.GetComponent<Text>().text = parameters.song.artist;
			else
				artistNameTransform.GetComponent<Text>().text = parameters.song.artist.Substring(0,18) + "...";
		}

		albumImage.GetComponent<Image>().sprite = parameters.song.albumArt;

		// Built here so OnBackButtonPress can queue the music player popup.
		MusicPlayerPopupParam = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.MusicPlayerPopup));

		Debug.Log("planet style");
		try{
			// An "Unknown" key keeps the key field hidden and starts the effect with "O".
			// Exceptions from the effect are only logged, so streaming still starts.
			if(parameters.song.key != "Unknown")
			{
				keyField.SetActive(true);
				major.text = parameters.song.key;
				PlanetStyleController.Instance.StopEffect();
				PlanetStyleController.Instance.StartEffect(major.text, new List<Chord>());			
			}
			else
			{
				PlanetStyleController.Instance.StopEffect();
				PlanetStyleController.Instance.StartEffect("O", new List<Chord>());
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e.GetType() + ": " + e.Message);
		}
		Debug.Log("base.init");
		base.Init(parameters);
		Debug.Log("stream music");
		streamMusic();
		Debug.Log("rotate");
		// Stored so OnBackButtonPress can stop this endless loop, which rotates by 0.04 every 0.02
		// seconds.
		PlanetRotationThread = rotatePlanet(0.04f);
		StartCoroutine(PlanetRotationThread);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		Singleton<PGAudioStreamPlayerBridge>.Instance.StopCurrentAudio();
	}

	public override void CloseThisPopup()
	{
		IsShowing = false;
		MusicPlayerNew.Instance.Play(indexOfResumedSong);
		base.CloseThisPopup();
	}

	void streamMusic()
	{
		if(!AppDataManager.IsNetworkReachable)
		{
			PopupManager.Instance.showNoInternetWarning();
			return;
		}
		Singleton<PGAudioStreamPlayerBridge>.Instance.PlayAudio(streamingUrl);
	}

	IEnumerator rotatePlanet(float angleDelta)
	{
		while(true)
		{
			PlanetController.Instance.RotatePlanetAndUpdateAngle(angleDelta);
			yield return new WaitForSeconds(0.02f);
		}
	}

	public void OnBackButtonPress()
	{
		StopCoroutine(PlanetRotationThread);
		GameStartController.Instance.ShowMainUI();
		PopupManager.Instance.AddPopupToQueueAndShow(MusicPlayerPopupParam);
		CloseThisPopup();
	}

	public void GotoItunesStore()
	{
	}
}
