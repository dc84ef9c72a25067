/*
 * Keeps at most one menu panel open. A MenuContent value is used as the index into menuButtons,
 * menuAnimations and the three colour arrays. Switching plays the new panel's tween, tints its
 * button and moves the indicator, while the previous panel tweens back and its button returns to
 * white. Choosing the open menu again hides it. Both switching and hiding close any open
 * CharacterPurchasePopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
	public static MenuController Instance;

	[SerializeField]
	private UITweenPosition menuTween;
	[SerializeField]
	private Button[] menuButtons;
	[SerializeField]
	private UITweenPosition[] menuAnimations;
	[SerializeField]
	private TableViewSwitcher storeViewSwitcher;
	[SerializeField]
	private GameObject GameServiceButton;
	[SerializeField]
	private Sprite IOSGameServiceIcon;
	[SerializeField]
	private Sprite IOSGameServiceGlowingIcon;
	[SerializeField]
	protected ButtonOnIndicator buttonOnIndicator;

	private Image[] menuButtonImages;
	private Sprite currentButtonSprite;

	/// <summary>
	/// Five entries each, indexed by MenuContent: button tint, indicator background and indicator
	/// colour.
	/// </summary>
	protected Color32[] buttonColorArray = new Color32[]{new Color32(65,33,130, 255), new Color32(0,68,66, 255), new Color32(166,115, 0, 255), new Color32(31,57,106, 255), new Color32(88,13,80, 255)};
	protected Color32[] buttonBgColorArray = new Color32[]{new Color32(122,95,219, 255), new Color32(42,175,167, 255), new Color32(255,197,66,255), new Color32(76,131,209, 255), new Color32(172,52,160, 255)};
	protected Color32[] buttonIndicatorArray = new Color32[]{new Color32(175,154 , 255, 255), new Color32(101,175,171, 255), new Color32(241,122,43, 255), new Color32(111,149,220, 255), new Color32(193,95,183, 255)};

	private MenuContent currentMenu = MenuContent.Hiden;

	void Awake()
	{
		Instance = this;

	}

	void Start()
	{
		menuButtonImages = new Image[menuButtons.Length];
		for(int i = 0; i < menuButtonImages.Length; i++)
		{
			// Each button's target graphic is cast to Image so its colour can be tinted and reset.
			menuButtonImages[i] = menuButtons[i].targetGraphic as Image;
		}	
	}
	
	public void ShowMainMenu()
	{
		menuTween.Play(null);
	}

	public void HideMainMenu()
	{
		HideMenu();
		menuTween.PlayBackward(null);
	}

	public MenuContent CurrentMenu
	{
		get{return currentMenu;}
	}

	public virtual void SwitchMenu(int menuIndex)
	{
		SwitchMenu((MenuContent)menuIndex);
	}

	public virtual void SwitchMenu(MenuContent menuName)
	{

		if(menuName == currentMenu)
		{
			//switch to same content => hide content
			HideMenu();
		}
		else
		{
			int intMenuName = (int) menuName;

			// Coming from hidden, the indicator appears at the button; coming from another menu,
			// the old panel closes and the indicator moves over.
			if(currentMenu == MenuContent.Hiden)
			{
				buttonOnIndicator.Show(menuButtons[intMenuName].transform.position, buttonBgColorArray[intMenuName], buttonIndicatorArray[intMenuName]);
			}
			else
			{

				menuAnimations[(int)currentMenu].PlayBackward();
				menuButtonImages[(int)currentMenu].color = Color.white;

				buttonOnIndicator.Switch(menuButtons[intMenuName].transform.position, buttonBgColorArray[intMenuName], buttonIndicatorArray[intMenuName]);
				PluginWrapper.Instance.TryToTriggerCrossPromotion();
			}
			
			// Panels may start inactive, so they are enabled before their tween plays.
			if(!menuAnimations[intMenuName].gameObject.activeSelf)
			{
				menuAnimations[intMenuName].gameObject.SetActive(true);
			}
			menuAnimations[intMenuName].Play();
			menuButtonImages[intMenuName].color = buttonColorArray[intMenuName];

			currentMenu = menuName;

			if(CharacterPurchasePopup.Instance != null)
			{
				CharacterPurchasePopup.Instance.CloseThisPopup();
			}
		}

	}

	public virtual void HideMenu()
	{
		if(currentMenu != MenuContent.Hiden)
		{
			menuAnimations[(int)currentMenu].PlayBackward();
			menuButtonImages[(int)currentMenu].color = Color.white;
			buttonOnIndicator.Hide();
			currentMenu = MenuContent.Hiden;
		}

		if(CharacterPurchasePopup.Instance != null)
		{
			CharacterPurchasePopup.Instance.CloseThisPopup();
		}

	}


	public void RedirectToStore()
	{
		// The check matters because SwitchMenu on the already open menu would hide it; the store
		// then shows its first view.
		if(currentMenu != MenuContent.Purchase)
		{
			SwitchMenu(MenuContent.Purchase);
		}
		storeViewSwitcher.SwitchViewByButton(0);
	}


}
