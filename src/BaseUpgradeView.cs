/*
 * Drives a fixed list of UpgradeCells set in the inspector. Start gives each cell its list index
 * as its row, and timer ticks update every cell. A miner purchase refreshes the cell at index 0,
 * and an offline-container purchase refreshes the cell at index 1, so the inspector order must
 * match.
 */
using System.Collections.Generic;
using CalviNor;
using UnityEngine;

public class BaseUpgradeView : MonoBehaviour {

	[SerializeField] private List<UpgradeCell> cellList;

	public static BaseUpgradeView Instance;

	private void Awake () {
		Instance = this;
		// Cells look sprites up through BaseUpgradeImages, so this must run before they refresh.
		baseUpgradeImages = Resources.Load<GameObject>("TableViewImages/BaseUpgradeViewImages").GetComponent<SpriteReference>();
		baseUpgradeImages.GenerateSpriteDictionary();
	}

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < cellList.Count; ++i) {
			cellList[i].SetRowNumber(i);
		}
	}

	private void OnEnable() {
		UpdateCellInformations();
		RefreshAllTableView();
		Timer.UpdateFunction += UpdateCellInformations;
		ActionController.MinerBought += RefreshBaseCell;
		ActionController.OfflineContainerBought += RefreshRecorderCell;
		Localization.localizeUpdate += RefreshAllTableView;
	}

	private void OnDisable() {
		Timer.UpdateFunction -= UpdateCellInformations;
		ActionController.MinerBought -= RefreshBaseCell;
		ActionController.OfflineContainerBought -= RefreshRecorderCell;
		Localization.localizeUpdate -= RefreshAllTableView;
	}

	/// <summary>
	/// The purchase id is ignored; the first cell is rebuilt, then all cells get a tick update.
	/// </summary>
	public void RefreshBaseCell(int i) {
		RefreshTableView(0);
		UpdateCellInformations();
	}
	
	public void RefreshRecorderCell(int i) {
		RefreshTableView(1);
		UpdateCellInformations();
	}

	public void RefreshTableView (int id) {
		cellList[id].RefreshInformations();
	}
    
	public void RefreshAllTableView () {
		for (var i = 0; i < cellList.Count; ++i) {
			cellList[i].RefreshInformations();
		}
	}

	public void UpdateCellInformations() {
		for (var i = 0 ; i < cellList.Count; i++) {
			cellList[i].UpdateInformations();
		}
	}

	private SpriteReference baseUpgradeImages;
	public SpriteReference BaseUpgradeImages {
		get { return baseUpgradeImages; }
	}
}
