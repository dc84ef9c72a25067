/*
 * Feeds the building list to a TableView. The list holds one BuildingCell per unlockable level,
 * then a final reset-button row. It also shows the people count and the friend bonus. Purchases,
 * timer ticks, people increases, language changes and friend-list updates each trigger a redraw
 * while enabled. Subscriptions are removed on disable.
 */
using System.Collections.Generic;
using CalviNor;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class BuildingsTableView : MonoBehaviour, ITableViewDataSource {
	[SerializeField] private TableView tableViewScript;
	[SerializeField] private BuildingCell cellScript;
	[SerializeField] private ResetButton resetCellScript;
	[SerializeField] private Text peopleCount;
	[SerializeField] private Text friendBonusText;

	public static BuildingsTableView Instance;
	
	// Use this for initialization
	private void Awake () {
		Instance = this;
		images = Resources.Load<GameObject>("TableViewImages/BuildingViewImages").GetComponent<SpriteReference>();
		images.GenerateSpriteDictionary();
	}

	private SpriteReference images;
	public SpriteReference Images {
		get { return images; }
	}

	private List<BuildingCell> cellList = new List<BuildingCell>();

	private bool transition = false;

	private void OnEnable () {
		RefreshAllTableView();  
		// The key is ignored, so 0 just forces the first paint of the people and bonus labels.
		UpdateTableViewExtendPeople(0);
		UpdateCellInformations();

		ActionController.InvestmentBought += RefreshTableView;
		Timer.UpdateFunction += UpdateCellInformations;
		ActionController.PeopleIncreaseEvent += UpdateTableViewExtendPeople;
		Localization.localizeUpdate += RefreshAllTableView;
		PlayFabManager.OnFriendListUpdated += OnFriendListUpdated;
       
	}

	private void OnDisable () {
		ActionController.InvestmentBought -= RefreshTableView;
		Timer.UpdateFunction -= UpdateCellInformations;
		Localization.localizeUpdate -= RefreshAllTableView;
		ActionController.PeopleIncreaseEvent -= UpdateTableViewExtendPeople;
		PlayFabManager.OnFriendListUpdated -= OnFriendListUpdated;
	}
    
	/// <summary>
	/// The purchase id maps to row id-1, and only the live cell showing that row is rebuilt. Every
	/// cell then gets a tick update.
	/// </summary>
	public void RefreshTableView(int id) {
		var rowNumber = id - 1;
		for (var i = 0; i < cellList.Count; ++i) {
			if (cellList[i].RowNumber == rowNumber) {
				cellList[i].RefreshInformations();
				break;
			}
		}
		UpdateCellInformations();
	}

	void OnFriendListUpdated (object result) {
		UpdateTableViewExtendReset();
		RefreshAllTableView();
	}

	public void UpdateTableViewExtendReset () {
		// The bonus is recomputed before it is read. For example, a FriendBonus of 0.15 displays
		// as 15%.
		ActionController.Instance.UpdateFriendBonus();
		friendBonusText.text = Localization.Get("txt_friend_notes_bonus") + ": " + ((int) System.Math.Round(DataCenter.Instance.FriendBonus * 100f)) + "%";
	}

	public void UpdateTableViewExtendPeople (int key) {
		peopleCount.text = "x" + GameSave.TotalPeopleCount;
		UpdateTableViewExtendReset();
		// All cells are refreshed after the bonus changes, because the income text uses DataCenter
		// bonus values.
		RefreshAllTableView();
	}

	public void RefreshAllTableView() {
		for (var i = 0; i < cellList.Count; ++i) {
			cellList[i].RefreshInformations();
		}
	}
	public void UpdateCellInformations()
	{
		for (var i = 0 ; i < cellList.Count; i++) {
			cellList[i].UpdateInformations();
		}
	}

	public void ShowSocialRankingPopup () {
		// The leaderboard stays closed during the tutorial.
		if (!GameSave.IsTutorial) {
			TopPanelController.Instance.ShowLeaderboard();
		}
	}

// ITableViewDataSource implementations
	private void Start () {
		tableViewScript.dataSource = this;
	}
    
	public int GetNumberOfRowsForTableView (TableView tableView) {
		// If EffectiveResetGameLevel is 10, rows 0–9 are buildings and row 10 is the reset button.
		return GameSetting.EffectiveResetGameLevel + 1;
	}

	public float GetHeightForRowInTableView (TableView tableView, int row) {
		// The reset row also takes the building prefab's height.
		return (cellScript.transform as RectTransform).rect.height;
	}
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row) {
		if (row < GameSetting.EffectiveResetGameLevel) {
			BuildingCell cell = tableView.GetReusableCell (cellScript.reuseIdentifier) as BuildingCell;
			if (cell == null) {
				cell = Instantiate<BuildingCell >(cellScript);
				cellList.Add(cell);
		    }
			cell.SetRowNumber (row);
			return cell;
		} else {
			// Reset cells are not added to cellList, so the refresh loops never touch them.
			TableViewCell resetCell = tableView.GetReusableCell(resetCellScript.reuseIdentifier);
			if (resetCell == null) {
				resetCell = Instantiate<ResetButton>(resetCellScript);
			}
			resetCell.SetRowNumber(row);
			return resetCell;            
		}
	}
}
