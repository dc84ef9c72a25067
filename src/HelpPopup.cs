/*
 * Popup that is the data source for its own table: five rows of fixed height, each a reused or new
 * instance of the serialized cell bound to its row index. Awake loads the help sprite set from
 * Resources and builds its lookup dictionary; HelpPopupCell reads it through the static Instance,
 * so Awake must run before any cell is bound. While the popup is enabled, the table reloads on
 * every localization change.
 */
using UnityEngine;
using CalviNor;
using Tacticsoft;

public class HelpPopup : SimplePopup, ITableViewDataSource
{
    [SerializeField]
    private TableViewCell cellScript;
    [SerializeField]
    private TableView table;
    private SpriteReference images = null;
    public static HelpPopup Instance = null;

    public SpriteReference Images
    {
        get
        {
            return images;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;

        // Assigned in Awake, so the table has its source before the first OnEnable.
        table.dataSource = this;

        images = Resources.Load<GameObject>("TableViewImages/HelpViewImages").GetComponent<SpriteReference>();
        images.GenerateSpriteDictionary();
    }

    void OnEnable()
    {
        Localization.localizeUpdate += table.ReloadData;
    }

    void OnDisable()
    {
        Localization.localizeUpdate -= table.ReloadData;
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return 5;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return 1000f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(cellScript.reuseIdentifier);
        if (cell == null)
        {
            // New cells are not tracked; localization changes reload the table instead of
            // refreshing cells.
            cell = Instantiate(cellScript);
        }
        cell.SetRowNumber(row);
        return cell;
    }
}
