/*
 * Drives the switch from tutorial to play and shows or hides the main in-game UI. StartTutorial
 * uses GameSave.IsResetGame to pick the first-run or the reset tutorial and subscribes the
 * matching finish handler, which OnDisable removes again. StartGame marks the game as started and
 * raises OnGameDidStarted; it shows the main UI and a popup only when the tutorial is not running.
 * ShowMainUI and HideMainUI mirror each other: they fade the top panel, toggle the menu and
 * buttons, and broadcast the new visibility through EventManager.
 */
using UnityEngine;

using CalviNor;
using GameAnalyticsSDK;
                         
public class GameStartController : MonoBehaviour {
	[SerializeField]
	private AnimatorTransition topMenuUI;

	[SerializeField]
	ImageDissolve musicPlayerButtonAnimation;

	[SerializeField]
	ImageDissolve socialSharingButtonAnimation;

	/// <summary>
	/// Set in Awake, so other scripts can reach it only after this component has awoken; if several
	/// exist, the last one to awake wins.
	/// </summary>
	public static GameStartController Instance;

	void Awake()
	{
		Instance = this;
	}

	public void StartTutorial()
	{
		if (!GameSave.IsResetGame)
		{
			Singleton<TutorialManager>.Instance.StartTutorial("GameSetting/TutorialSteps");
			TutorialManager.OnTutorialDidFinish += this.OnTutorialDidFinish;
		}
		else
		{
			Singleton<TutorialManager>.Instance.StartTutorial("GameSetting/Tutorial_Reset");
			TutorialManager.OnTutorialDidFinish += this.OnResetGameDidFinish;
		}
	}

	void OnDisable()
	{
		// Removing a handler that was never added is a no-op for C# events, so both handlers are
		// removed whichever tutorial ran.
		TutorialManager.OnTutorialDidFinish -= this.OnTutorialDidFinish;
		TutorialManager.OnTutorialDidFinish -= this.OnResetGameDidFinish;
	}

	public void StartGame()
	{
		GameController.IsGameStart = true;
		EventManager.TriggerEvent(EventList.OnGameDidStarted, null);
        
		if (!GameSave.IsTutorial)
		{
			ShowMainUI();
			PopupManager.Instance.ShowHappyDancePopup();	
		}

		FacebookController.Instance.Init();
        BonusEffectController.ResumeEffect();
	}

    public void ShowXMasGift()
    {
        var popup = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.SimplePopup));

        popup.title = "txt_notice";

        popup.description = "txt_xmas_gift";

        // The 100 premium currency is granted and the flag cleared only when the player dismisses
        // the popup, not when it is queued.
        popup.simpleDismissAction = () =>
        {
            ActionController.Instance.GainPremiumCurrency(100, ActionSource.Gift);
            GameSave.IsXMasGift = false;
        };

        popup.dismissText = "txt_ok";

        PopupManager.Instance.AddPopupToQueueAndShow(popup);
    }

	public void ShowMainUI()
	{
		if (topMenuUI == null)
		{
			// The serialized reference may be left empty; in that case it is found on the top
			// panel and cached for later calls.
			topMenuUI = TopPanelReference.instance.gameObject.GetComponent<AnimatorTransition>();
		}
		topMenuUI.FadeIn();

		MenuController.Instance.ShowMainMenu();

		musicPlayerButtonAnimation.gameObject.SetActive(true);		
		musicPlayerButtonAnimation.callback = null;
		musicPlayerButtonAnimation.Play();
		
		if (SocialNetworkWrapper.Instance != null && SocialNetworkWrapper.Instance.ReadyToShare)
		{
			ToggleSocialSharingButton(true);
		}
		else
		{
			ToggleSocialSharingButton(false);
		}

		// Resume here and ForceHide in HideMainUI are the paired global actions, and the next
		// event carries the matching true/false visibility.
		EventManager.TriggerEvent("AlterGlobalEvent",Alterbase.GlobalAction.Resume);
		EventManager.TriggerEvent("OnGameUIDisplayStatusChanged", true);
	}

	public void HideMainUI()
	{
		if (topMenuUI == null)
		{
			topMenuUI = TopPanelReference.instance.gameObject.GetComponent<AnimatorTransition>();
		}
		topMenuUI.FadeOut();

		MenuController.Instance.HideMainMenu();

		socialSharingButtonAnimation.gameObject.SetActive(false);

		musicPlayerButtonAnimation.gameObject.SetActive(false);

		EventManager.TriggerEvent("AlterGlobalEvent",Alterbase.GlobalAction.ForceHide);
		EventManager.TriggerEvent("OnGameUIDisplayStatusChanged", false);
	}

	public void ShowTopPanel()
	{
		if (topMenuUI == null)
		{
			topMenuUI = TopPanelReference.instance.gameObject.GetComponent<AnimatorTransition>();
		}
		topMenuUI.FadeIn();
	}

	public void ShowMenu()
	{
		MenuController.Instance.ShowMainMenu();
	}

	public void OnTutorialDidFinish(TutorialEntry e)
	{
		ShowMusicPlayerButton();
	}

	public void OnResetGameDidFinish(TutorialEntry e)
	{
		// With the flag cleared, the next StartTutorial call takes the first-run tutorial path.
		GameSave.IsResetGame = false;
	}

	public void ShowMusicPlayerButton()
	{
		musicPlayerButtonAnimation.gameObject.SetActive(true);
		musicPlayerButtonAnimation.callback = null;
		musicPlayerButtonAnimation.Play();
	}

	public void ToggleSocialSharingButton(bool show)
	{
	}
}
