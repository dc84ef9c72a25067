using UnityEngine;
using System.Collections;
using System.Collections.Generic;
                           
using CalviNor;
using System;
using GameAnalyticsSDK;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
	public Sprite EUCopyright;
	public Sprite USCopyright;

	/// <summary>
	/// Static, so the loaded prefabs stay referenced after this scene is replaced by InGame.
	/// </summary>
	public static List<UnityEngine.Object> PreloadedObjects = new List<UnityEngine.Object>();

	[SerializeField]
	protected Image copyright;

	IEnumerator enterGame;
	
	IEnumerator Start()
	{
		GameController.IsLoadedScene = true;
		
		float waitingTime = 0f;
		// Polls every 0.5 s; the loop runs at most six times, so the wait is capped at 3 s.
		while (string.IsNullOrEmpty(GameSave.GeoIpLocationCountryCode) && waitingTime < 3f)
		{
			yield return new WaitForSeconds(0.5f);
			waitingTime += 0.5f;
		}
		
		if (string.IsNullOrEmpty(GameSave.GeoIpLocationCountryCode))
			Debug.Log("Cannot get the GeoIP in loading");
		else
			Debug.Log("Got the GeoIP in loading: " + GameSave.GeoIpLocationCountryCode);

		copyright.gameObject.SetActive(true);
		if (GameSave.GeoIpLocationCountryCode == "ca" || GameSave.GeoIpLocationCountryCode == "us")
		{
			copyright.sprite = USCopyright;
		}
		else
		{
			copyright.sprite = EUCopyright;
		}

		yield return new WaitForSeconds(0.5f);

		if (PluginWrapper.Instance.IsCountryInCOPPAList())
		{
			PluginWrapper.Instance.IsCOPPARequired = true;

			if (string.IsNullOrEmpty(GameSave.Birthday))
			{
				StartCoroutine(ShowDatePicker());
			}
			else
			{
				DateTime birthday;
				if (DateTime.TryParse(GameSave.Birthday, out birthday))
				{
					EnterGameWithCOPPA(birthday);
				}
				else
				{
					StartCoroutine(ShowDatePicker());
				}
			}
		}
		else
		{
			PluginWrapper.Instance.IsCOPPARequired = false;
			EnterGame();
		}
	}

	public void EnterGameWithCOPPA(DateTime birthday)
	{
		if(string.IsNullOrEmpty(GameSave.Birthday))
		{
			// A birthday already stored is kept, so only the first entered date is saved.
			GameSave.Birthday = birthday.ToString();
		}

		PluginWrapper.Instance.SetAgePolicyByCOPPA(SystemExtensions.ValidateDateByStandardCOPPA(birthday));

		if (PluginWrapper.Instance.IsValidAge)
		{
			PluginWrapper.Instance.LogFlurryEvent("Age_Over_13");
		}

		// Enter game
		EnterGame();
	}

	public void EnterGame()
	{
		// Game service activated after age policy applied
		if(PluginWrapper.Instance.IsCOPPAPass)
		{
			GPGSController.InitGameService();

			// Resume post achievement after initiated game services
	        Singleton<GPGSController>.Instance.ResumePostAchievement();
		}

		// Preload initial objects
		Preload();

		enterGame = SwitchToInGameScene();
		StartCoroutine(enterGame);
	}

	IEnumerator ShowDatePicker()
	{
		yield return new WaitForSeconds(1.5f);
		
		GameObject go = ReuseableObjectManager.Instantiate("Prefab/Popup/BirthdayPopup", Vector3.zero, Quaternion.identity);
	    go.transform.SetParent(transform, false);
	    go.transform.localScale = Vector3.one;
	    go.transform.localPosition = Vector3.zero;
		
		BirthdayPopup birthdayPopup = go.GetComponent<BirthdayPopup>();
		if (birthdayPopup != null)
		{
			// The popup's date input is routed to EnterGameWithCOPPA, so the game is entered only
			// once a date is given.
			birthdayPopup.OnDateInput = EnterGameWithCOPPA;
			birthdayPopup.Show();
		}
	}

	IEnumerator SwitchToInGameScene()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync("InGame");
		yield return async;
		Debug.Log("Loading complete");
	}
	
	void Preload()
	{
		// The base building's prefab of the saved level: level 3 loads "Tier_0_4".
		PreloadedObjects.Add(Resources.Load("Buildings/Tier_0_" + (GameSave.BaseBuildingLevel + 1)));
		PreloadedObjects.Add(Resources.Load("Buildings/Tier_1"));

		// Tiers 0 and 1 are always loaded above, and higher tiers only when invested in; with
		// AvailableBuildingCount = 5, tiers 2, 3 and 4 are checked.
		for (int i = 2; i < GameSave.AvailableBuildingCount; i++)
		{
			if(GameSave.GetInvestmentAmountByKey(i) > 0)
			{
				PreloadedObjects.Add(Resources.Load("Buildings/Tier_" + i));	
			}
		}
	}
}
