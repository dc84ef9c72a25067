/*
 * Base for cells that store their row index. The index is -1 until SetRowNumber assigns it.
 */
using Tacticsoft;

public abstract class GameTableViewCell : TableViewCell {

    protected int rowNumber = -1;
    public int RowNumber {
        get { return rowNumber; }
    }

    public override void SetRowNumber (int rowNumber) {
        this.rowNumber = rowNumber;
    }

    /// <summary>
    /// Views call this on timer ticks for values that change over time.
    /// </summary>
    public abstract void UpdateInformations();

    public abstract void RefreshInformations();
}
