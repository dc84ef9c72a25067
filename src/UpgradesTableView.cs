/*
 * Feeds a Tacticsoft TableView with one row per style upgrade in DataCenter. Cells are reused by
 * identifier or cloned from the cellScript template, and each new clone is kept in cellList so
 * that enabling and localisation changes refresh every created cell.
 */
using System.Collections.Generic;
using UnityEngine;
using Tacticsoft;

public class UpgradesTableView : MonoBehaviour, ITableViewDataSource {

	[SerializeField]
	private TableView tableViewScript;

	[SerializeField]
	private StyleUpgradeCell cellScript;

	public static UpgradesTableView Instance;

	private SpriteReference images;

	List<StyleUpgradeCell> cellList = new List<StyleUpgradeCell>();


	/// <summary>
	/// Static tables shared by every instance and handed out by BgDic and StickerDic.
	/// </summary>
	static Dictionary<int,int> bgDic = new Dictionary<int,int>(){
		{4,0},
		{7,1},
		{10,2}
	};

	static Dictionary<int, int > stickerDic = new Dictionary<int,int>(){
		{3,0},
		{6,1},
		{9,2},
		{12,3},
		{13,4}
	};
	public static Dictionary<int,int> BgDic
	{
		get
		{
			return bgDic;
		}
	}

	public static Dictionary<int, int > StickerDic
	{
		get
		{
			return stickerDic;
		}
	}

	public SpriteReference Images
	{
		get
		{
			return images;
		}
	}

	void Awake()
	{
		Instance = this;
		// If no prefab is found at this path, Load returns null and this line throws.
		images = Resources.Load<GameObject>("TableViewImages/StyleUpgradeViewImages").GetComponent<SpriteReference>();
		images.GenerateSpriteDictionary();
	}

	private void OnEnable()
	{
		RefreshAllTableView();
		CalviNor.Localization.localizeUpdate += RefreshAllTableView;
	}

	void OnDisable()
	{
		CalviNor.Localization.localizeUpdate -= RefreshAllTableView;
	}

	public void RefreshAllTableView()
	{
		for(int i=0; i < cellList.Count; i++)
		{
			cellList[i].RefreshInformations();
		}
	}


	// Use this for initialization
	void Start ()
	{
		tableViewScript.dataSource = this; 
	}
	
	#region ITableViewDataSource implementation

	public int GetNumberOfRowsForTableView (TableView tableView)
	{
		return DataCenter.Instance.StyleUpgradeList.Count;
	}

	public float GetHeightForRowInTableView (TableView tableView, int row)
	{
		// Every row has the template cell's height.
		return ((RectTransform)cellScript.transform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView (TableView tableView, int row)
	{
		StyleUpgradeCell cellView = tableView.GetReusableCell (cellScript.reuseIdentifier) as StyleUpgradeCell;
		if (cellView == null) {
			cellView = Instantiate (cellScript);
			// Only new clones are added, so cellList grows to the number of cells made, not the
			// number of rows.
			cellList.Add (cellView);
		}

		cellView.SetRowNumber(row); //อัคเดทจัดการ rowNumber กับ row ข้อมูล ให้แถว row UI แสดงข้อมูล UpgradeData row
		return cellView;
	}

	#endregion

}
