/*
 * Feeds the store TableView. When special event bundles are enabled, the available bundles fill
 * the first rows, sorted by id, and the regular online store items follow, with each row index
 * shifted back into OnlineStoreList. Event rows load a prefab named after the bundle id from
 * Resources; all other rows use the serialized GemCell. Each cell created here is kept in cellList
 * so that a localization change can refresh them in place, while purchase and cargo events reload
 * the whole table. Awake publishes the instance and Start registers this object as the data
 * source.
 */
using CalviNor;
using System;
using System.Collections.Generic;
using System.Linq;
using Tacticsoft;
using UnityEngine;

public class GemTableView : MonoBehaviour, ITableViewDataSource
{
    [SerializeField]
    private TableView tableViewScript;
    [SerializeField]
    private GemCell cellScript;
    public static GemTableView Instance = null;

    /// <summary>
    /// Every instantiated cell is added here, including event cells; the list is used only for text
    /// refreshes and is never trimmed.
    /// </summary>
    private List<GameTableViewCell> cellList = new List<GameTableViewCell>();

    void OnEnable()
    {
        // Existing cells are refreshed before subscribing, so a reopened view shows current text.
        RefreshAllTableView();

        Localization.localizeUpdate += RefreshAllTableView;
        ActionController.EventBundlePurchasedEvent += OnEventBundlePurchased;
        PluginWrapper.OnReceivedCargo += tableViewScript.ReloadData;

        // Discounts are recomputed before the reload so that gem descriptions pick up current
        // values.
        DataCenter.Instance.UpdatePriceDiscount();
        // On the first enable, Start has not yet assigned dataSource, so the reload is skipped.
        if (tableViewScript.dataSource != null)
        {
            tableViewScript.ReloadData();
        }
    }

    void OnDisable()
    {
        Localization.localizeUpdate -= RefreshAllTableView;
        ActionController.EventBundlePurchasedEvent -= OnEventBundlePurchased;
        PluginWrapper.OnReceivedCargo -= tableViewScript.ReloadData;
    }

    void OnEventBundlePurchased(string name)
    {
        tableViewScript.ReloadData();
    }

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
        if (PluginWrapper.Instance.enableSpecialEventBundle)
        {
            // The row total is event bundles plus store items; e.g. 2 bundles and 6 items give 8
            // rows.
            return DataCenter.Instance.OnlineStoreList.Count + PluginWrapper.Instance.AvailableSpecialEventBundleDict.Count;
        }
        return DataCenter.Instance.OnlineStoreList.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Height comes from the row's own prefab, so for an event row each height query performs a
        // Resources load.
        var cell = GetCellScriptForRowInTableView(tableView, row);
        return (cell.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var prefab = GetCellScriptForRowInTableView(tableView, row);
        GameTableViewCell cell = tableView.GetReusableCell(prefab.reuseIdentifier) as GameTableViewCell;
        if (cell == null)
        {
            cell = Instantiate(prefab);
            cellList.Add(cell);
        }
        // Unity's bool conversion makes this true only for a live SpecialEventBundleCell. Its
        // timer expiry reloads the table so that rows are rebuilt from the current bundle
        // dictionary. item is set before SetRowNumber because SetRowNumber refreshes the cell from
        // it.
        if (cell as SpecialEventBundleCell)
        {
            (cell as SpecialEventBundleCell).TimesupAction = () =>
            {
                tableViewScript.ReloadData();
            };
            (cell as SpecialEventBundleCell).item = GetSpecialEventBundleItemForRow(tableView, row);
        }
        cell.SetRowNumber(GetResultRowNumberForRowInTableView(tableView, row));
        return cell;
    }

    public GameTableViewCell GetCellScriptForRowInTableView(TableView tableView, int row)
    {
        if (PluginWrapper.Instance.enableSpecialEventBundle && row < PluginWrapper.Instance.AvailableSpecialEventBundleDict.Count)
        {
            return Resources.Load<GameObject>("Prefab/SpecialEventBundleCell_" + GetSpecialEventBundleItemForRow(tableView, row).bundleID).GetComponent<GameTableViewCell>();
        }
        return cellScript;
    }

    public int GetResultRowNumberForRowInTableView(TableView tableView, int row)
    {
        // Example: with 2 event rows, table row 5 maps to store row 3; rows below the event count
        // keep their index, which event cells do not use for content.
        if (PluginWrapper.Instance.enableSpecialEventBundle && row >= PluginWrapper.Instance.AvailableSpecialEventBundleDict.Count)
        {
            return row - PluginWrapper.Instance.AvailableSpecialEventBundleDict.Count;
        }
        return row;
    }

    public SpecialEventBundleItem GetSpecialEventBundleItemForRow(TableView tableView, int row)
    {
        var dict = PluginWrapper.Instance.AvailableSpecialEventBundleDict;
        // Values are copied and sorted by id on every call so the row order does not depend on
        // dictionary order; row must be below the bundle count.
        var itemList = dict.Values.ToList();
        itemList.Sort(delegate(SpecialEventBundleItem x, SpecialEventBundleItem y)
        {
            return x.id.CompareTo(y.id);
        });
        return itemList[row];
    }
}
