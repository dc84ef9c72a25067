/*
 * Help table cell that stores its row and takes the sprite named "icon_achi_" plus the row number
 * from the popup's sprite set; e.g. row 2 uses "icon_achi_2".
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using CalviNor;

public class HelpPopupCell : TableViewCell
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Text text;

    protected int rowNumber = -1;
    public int RowNumber
    {
        get
        {
            return rowNumber;
        }
    }

    public override void SetRowNumber(int rowNumber)
    {
        this.rowNumber = rowNumber;

        image.sprite = HelpPopup.Instance.Images.GetSpriteByName(string.Format("icon_achi_{0}", rowNumber));
        text.text = rowNumber + "SHIT";
    }
}
