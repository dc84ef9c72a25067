// Stand-in for Tacticsoft's ITableViewDataSource: what a TableView asks of its data source (row count, row
// height, the cell of a row).
namespace Tacticsoft
{
	public interface ITableViewDataSource
	{
		int GetNumberOfRowsForTableView(TableView tableView);

		float GetHeightForRowInTableView(TableView tableView, int row);

		TableViewCell GetCellForRowInTableView(TableView tableView, int row);
	}
}
