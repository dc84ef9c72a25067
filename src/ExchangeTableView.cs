/*
 * Feeds DataCenter's exchange list to a TableView. It tracks each created cell so that enabling
 * the view recomputes every amount from the current income.
 */
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeTableView : MonoBehaviour, Tacticsoft.ITableViewDataSource {

	[SerializeField] private TableView tableViewScript;
	[SerializeField] private ExchangeCell cellScript;

	public static ExchangeTableView Instance;

	// Use this for initialization
	private void Awake () {
		Instance = this;
	}

	private List<ExchangeCell> cellList = new List<ExchangeCell>();

	private void OnEnable () {
		// Redraws on enable because exchange amounts depend on BasicInvestmentIncrease.
		RefreshAllTableView();
	}
    
	private void Start () {
		tableViewScript.dataSource = this;
	}

	public void RefreshAllTableView() {
		for (var i = 0; i < cellList.Count; ++i) {
			cellList[i].RefreshInformations();
		}
	}

	public int GetNumberOfRowsForTableView (TableView tableView) {
		return DataCenter.Instance.ExchangeList.Count;
	}

	public float GetHeightForRowInTableView (TableView tableView, int row) { 
		return (cellScript.transform as RectTransform).rect.height;
	}
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row) {
		ExchangeCell cell = tableView.GetReusableCell(cellScript.reuseIdentifier) as ExchangeCell;
		if (cell == null) {
			cell = Instantiate<ExchangeCell>(cellScript);
			// Only new instances are recorded, so each pooled cell is listed once.
			cellList.Add(cell);
		}
		cell.SetRowNumber (row);
		return cell;
	}
}
