/*
 * Base data source for simpler tables. Start registers the subclass as the TableView's data
 * source. Rows take the height of the serialized cell prefab, and each row reuses or instantiates
 * that prefab and binds it with SetRowNumber. Subclasses supply the row count and may override
 * UpdateInformations and UpdateProgressiveInformations, which run on every enable and on
 * ForceUpdate.
 */
using CalviNor;
using UnityEngine;
using Tacticsoft;

public abstract class TableViewBase : MonoBehaviour, ITableViewDataSource
{
    [SerializeField]
    protected TableView tableViewScript;
    [SerializeField]
    protected GameTableViewCell tableViewCell;

    public TableView TableViewScript
    {
        get
        {
            return tableViewScript;
        }
    }

    protected virtual void OnEnable()
    {
        UpdateInformations();
        UpdateProgressiveInformations();
    }

    protected virtual void Start()
    {
        tableViewScript.dataSource = this;
    }

    protected virtual void UpdateInformations()
    {
    }

    protected virtual void UpdateProgressiveInformations()
    {
    }

    protected virtual void ForceUpdate()
    {
        UpdateInformations();
        UpdateProgressiveInformations();
    }

    public abstract int GetNumberOfRowsForTableView(TableView tableView);

    public virtual float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (tableViewCell.transform as RectTransform).rect.height;
    }

    public virtual TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Cells are not tracked here, so subclasses refresh by reloading the table.
        GameTableViewCell cell = tableView.GetReusableCell(tableViewCell.reuseIdentifier) as GameTableViewCell;
        if (cell == null)
        {
            cell = Instantiate(tableViewCell);
        }
        cell.SetRowNumber(row);
        return cell;
    }
}
