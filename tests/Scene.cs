using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameRun;

/// <summary>
/// What the InGame scene wires into its objects and the player leaves blank (it writes no scene and sets no field).
/// GameRun adds it to the player's InGame builder, so it is in place before any Start, as the scene's values are.
/// </summary>
public static class Scene
{
	public static void Wire()
	{
		// TapEffectController: the coin prefab (a TapAnimation with its icon's SpriteRenderer, its text's TextMesh and a
		// coin sprite) and the coin's start point of each of the three screen columns.
		TapEffectController effects = TapEffectController.Instance;
		TapAnimation coin = Field<Transform>(effects, "tapEffect").gameObject.AddComponent<TapAnimation>();
		Field<GameObject>(coin, "currencyIcon").AddComponent<SpriteRenderer>();
		Field<GameObject>(coin, "textObject").AddComponent<TextMesh>();
		SetField(coin, "currencySprites", new[] { new Sprite() });
		SetField(effects, "refPoints", new[] { new GameObject("Left").transform, new GameObject("Middle").transform, new GameObject("Right").transform });

		// BaseUpgradeView: its two cells, the miner (row 0) and the offline storage (row 1).
		var cells = Field<List<UpgradeCell>>(BaseUpgradeView.Instance, "cellList");
		for (int row = 0; row < 2; row++)
		{
			cells.Add(new GameObject("UpgradeCell" + row).AddComponent<UpgradeCell>());
			cells[row].transform.SetParent(BaseUpgradeView.Instance.transform);
		}

		// MenuController: a button and a hidden sliding panel for each MenuContent, Building to GameService.
		var buttons = new Button[6];
		var panels = new UITweenPosition[6];
		for (int i = 0; i < 6; i++)
		{
			buttons[i] = new GameObject("MenuButton" + i).AddComponent<Button>();
			panels[i] = new GameObject("MenuPanel" + i).AddComponent<UITweenPosition>();
			panels[i].gameObject.SetActive(false);
		}
		SetField(MenuController.Instance, "menuButtons", buttons);
		SetField(MenuController.Instance, "menuAnimations", panels);
		// The casino and character shop pages, on their panels (no code reaches them, so they wake as a panel opens).
		foreach (var (menu, page) in new[] { (MenuContent.Casino, typeof(CasinoView)), (MenuContent.Customization, typeof(CharacterShop)) })
		{
			var pageObject = new GameObject(page.Name);
			pageObject.transform.SetParent(panels[(int)menu].transform);
			pageObject.AddComponent(page);
		}

		// The encounters: the warning arrow's sprites for the UFO and the car, the UFO's two colliders, the fortune's
		// popup and button (both hidden until the fortune plays); the tap-bonus texts' end animation.
		SetField(WarningController.Instance, "directionSprites", new[] { new Sprite(), new Sprite() });
		SetField(WarningController.Instance, "uiIconSprites", new[] { new Sprite(), new Sprite() });
		UFO ufo = EncounterController.Instance.GetComponentInChildren<UFO>();
		SetField(ufo, "buttonDetect", new[] { new GameObject("ufo").AddComponent<BoxCollider>(), new GameObject("car").AddComponent<BoxCollider>() });
		Fortune fortune = EncounterController.Instance.GetComponentInChildren<Fortune>();
		FortunePopUp fortunePopUp = fortune.FortunePopUp.AddComponent<FortunePopUp>();
		// The fortune popup's fortune, three disks (their icons, positions and draw clips), the nine event cards' icons, its
		// texts.
		fortunePopUp.fortune = fortune;
		fortunePopUp.DiskIconImage = new[] { new GameObject("Disk0").AddComponent<Image>(), new GameObject("Disk1").AddComponent<Image>(), new GameObject("Disk2").AddComponent<Image>() };
		fortunePopUp.DiskIconSprite = new Sprite[9];
		fortunePopUp.CD_Trans = new[] { new GameObject("CD0").GetComponent<RectTransform>(), new GameObject("CD1").GetComponent<RectTransform>(), new GameObject("CD2").GetComponent<RectTransform>() };
		fortunePopUp.SuccesClick = new[] { new AnimationClip(), new AnimationClip(), new AnimationClip() };
		fortunePopUp.gameObject.AddComponent<Animation>();
		foreach (RectTransform text in new[] { fortunePopUp.titleTransform, fortunePopUp.contentTransform, fortunePopUp.doubleOrSkipForFreeTransform, fortunePopUp.payForDoubleOrSkipTransform })
			text.gameObject.AddComponent<Text>();
		MainUIController.instance.gameObject.AddComponent<Canvas>();   // the main canvas a disk's drag is measured in
		fortune.FortunePopUp.SetActive(false);
		fortune.FortuneButton.SetActive(false);
		BonusStatTextsController.Instance.Parent.AddComponent<Animation>();

		// The scene's parts that no code reaches: the main screen's task banner and event bundle buttons, the info bar's tips.
		new GameObject("TaskMainGame").AddComponent<TaskMainGame>();
		new GameObject("RightHandSideButtonGroup").AddComponent<RightHandSideButtonGroup>();
		InformationBarController.Instance.gameObject.AddComponent<GameInfoController>();
	}
}
