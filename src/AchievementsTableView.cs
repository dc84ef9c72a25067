/*
 * Feeds the achievement list to a Tacticsoft TableView and shows the overall completion count.
 * Awake loads the shared sprite set that every AchievementCell looks up. GetCellForRowInTableView
 * creates or reuses cells and records each new one, so language changes can redraw all of them.
 */
using System.Collections.Generic;
using CalviNor;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsTableView : MonoBehaviour, Tacticsoft.ITableViewDataSource {

	[SerializeField] private TableView tableViewScript;
	[SerializeField] private AchievementCell cellScript;
	[SerializeField] private Text achievementProgress; 

	public static AchievementsTableView Instance;

	// Use this for initialization
	private void Awake () {
		Instance = this;
		// The prefab's sprite dictionary must be built before any cell asks Images for a sprite.
		images = Resources.Load<GameObject>("TableViewImages/AchievementViewImages").GetComponent<SpriteReference>();
		images.GenerateSpriteDictionary();
	}

	private SpriteReference images;
	public  SpriteReference Images {
		get { return images; }
	}

	private List<AchievementCell> cellList = new List<AchievementCell>();

	private void OnEnable () {
		RefreshAllTableView();
		UpdateProgress(0);
		
		Localization.localizeUpdate += RefreshAllTableView;
		AchievementController.Instance.AchievementCompletedEvent += UpdateProgress;
        
	}

	private void OnDisable () {
		Localization.localizeUpdate -= RefreshAllTableView;
		AchievementController.Instance.AchievementCompletedEvent -= UpdateProgress;
	}
    
	private void Start () {
		tableViewScript.dataSource = this;
	}
    
	public void RefreshAllTableView () {
		for (var i = 0; i < cellList.Count; ++i) {
			cellList[i].RefreshInformations();
		}
	}

	/// <summary>
	/// The id argument is ignored, and the whole count is recomputed. For example, 5 completed of
	/// 30 gives 16.67, which rounds to 17, shown as "5/30 (17%)".
	/// </summary>
	public void UpdateProgress(int id) {
		var percentage = Mathf.RoundToInt(GameSave.AchievementCompleted * 100f / AchievementController.Instance.TotalAchievement);
		achievementProgress.text = GameSave.AchievementCompleted + "/" + AchievementController.Instance.TotalAchievement + " (" + percentage + "%)";
	}
        
	public int GetNumberOfRowsForTableView (TableView tableView) {
		return DataCenter.Instance.AchievementList.Count;
	}

	public float GetHeightForRowInTableView (TableView tableView, int row) { 
		// Every row uses the prefab cell's height.
		return (cellScript.transform as RectTransform).rect.height;
	}
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row) {
		AchievementCell cell = tableView.GetReusableCell(cellScript.reuseIdentifier) as AchievementCell;
		if (cell == null) {
			cell = Instantiate<AchievementCell>(cellScript);
			// Only newly created cells are added, so each pooled cell appears in cellList exactly
			// once.
			cellList.Add(cell);
		}
		cell.SetRowNumber (row);
		return cell;
	}
}
