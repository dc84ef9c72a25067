/*
 * Data source for the supercharge table: one row per entry in SuperChargeList, all using the
 * serialized SuperchargeCell prefab and its height. Created cells are tracked in cellList, so
 * localization changes and supercharge purchases re-render every cell in place instead of
 * reloading the table. The static Sprites property loads the supercharge sprite set from Resources
 * on first access, builds its dictionary, and is shared by all cells.
 */
using CalviNor;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;

public class SuperchargeTableView : MonoBehaviour, ITableViewDataSource
{
    [SerializeField]
    private TableView tableViewScript;
    [SerializeField]
    private SuperchargeCell cellScript;
    public static SuperchargeTableView Instance = null;

    protected static SpriteReference sprites;

    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                // Cached in a static field, so the sprite set is loaded once and kept for later
                // instances.
                sprites = Resources.Load<SpriteReference>("TableViewImages/SuperchargeViewImages");
                sprites.GenerateSpriteDictionary();
            }
            return sprites;
        }
    }

    void OnEnable()
    {
        // Existing cells are refreshed before subscribing, so a reopened view shows current prices
        // and ownership.
        RefreshAllTableView();

        Localization.localizeUpdate += RefreshAllTableView;
        // A purchase can change the ownership flags, so every cell re-renders its button.
        ActionController.SuperchargePurchasedEvent += RefreshAllTableView;
    }

    void OnDisable()
    {
        Localization.localizeUpdate -= RefreshAllTableView;
        ActionController.SuperchargePurchasedEvent -= RefreshAllTableView;
    }

    private List<SuperchargeCell> cellList = new List<SuperchargeCell>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        tableViewScript.dataSource = this;
    }

    public void RefreshAllTableView()
    {
        for (int i = 0; i < cellList.Count; i++)
        {
            cellList[i].RefreshInformations();
        }
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return DataCenter.Instance.SuperChargeList.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row uses the prefab's height, whatever the row index.
        return (cellScript.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        SuperchargeCell cell = tableView.GetReusableCell(cellScript.reuseIdentifier) as SuperchargeCell;
        if (cell == null)
        {
            cell = Instantiate(cellScript);
            cellList.Add(cell);
        }
        cell.SetRowNumber(row);
        return cell;
    }
}
