/*
 * Row in the style upgrade list, bound to DataCenter.Instance.StyleUpgradeList by row number. A
 * style whose Condition exceeds GameSave.MinerLevel is greyed out and shows its unlock text and
 * lock icon. An unlocked style whose Id matches the saved UI background or disk shows the full
 * background and no switch button; any other unlocked style shows the switch button. The
 * background sprite is picked from imageNames by bar status, using UpgradesTableView's sprite set.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class StyleUpgradeCell : GameTableViewCell
{
    [SerializeField]
    private Image cellBg;
    [SerializeField]
    private Text styleName;
    [SerializeField]
    private Image styleIcon;
    [SerializeField]
    private Text unlockDescription;
    [SerializeField]
    private Button switchButton;

    [SerializeField]
    private GameObject lockIcon;

    /// <summary>
    /// Indexed by the integer value of BarStatus, so only statuses whose value is 0 to 2 are valid.
    /// </summary>
    private string[] imageNames = new string[] { "board_base_grey", "board_base_orange2", "board_base_orange1"};

    /// <summary>
    /// Tints for locked rows; unlocked rows are reset to white.
    /// </summary>
    private Color32 upgradeIconGrey = new Color32(100, 100, 100, 255);
    private Color32 upgradeTextGrey = new Color32(156, 156, 156, 255);

    public override void SetRowNumber(int rowNumber)
    {
        base.SetRowNumber(rowNumber);
        RefreshInformations();
        UpdateInformations();
    }

    public override void RefreshInformations()
    {
        var styleUpgrade = DataCenter.Instance.StyleUpgradeList[rowNumber];
        styleName.text = Localization.Get(styleUpgrade.Name);
        styleIcon.sprite = UpgradesTableView.Instance.Images.GetSpriteByName(styleUpgrade.IconName);

        // 等级未解锁
        bool isLocked = GameSave.MinerLevel < styleUpgrade.Condition;
        unlockDescription.gameObject.SetActive(isLocked);
        lockIcon.SetActive(isLocked);
        if (isLocked)
        {
            styleName.color = upgradeTextGrey;
            unlockDescription.color = upgradeTextGrey;
            styleIcon.color = upgradeIconGrey;
            UpdateBarStatus(BarStatus.Idle);
            switchButton.gameObject.SetActive(false);

            // The required level is formatted into the localized description.
            unlockDescription.text = string.Format(Localization.Get(styleUpgrade.Description), styleUpgrade.Condition);
        }
        else
        {
            // unlockDescription keeps its colour here because it is hidden when the style is
            // unlocked.
            styleName.color = Color.white;
            styleIcon.color = Color.white;
            if (styleUpgrade.Id == GameSave.UIBg || styleUpgrade.Id == GameSave.UIDisk)
            {
                UpdateBarStatus(BarStatus.Full);
                switchButton.gameObject.SetActive(false);
            }
            else
            {
                UpdateBarStatus(BarStatus.Updating);
                switchButton.gameObject.SetActive(true);
            }
        }
    }

    public override void UpdateInformations()
    {
    }

    public void UpdateBarStatus(BarStatus newStatus)
    {
        string imageName = imageNames[(int)newStatus];
        // Compared by sprite name so an unchanged status does not reload the sprite; cellBg.sprite
        // must be non-null.
        if (cellBg.sprite.name.Equals(imageName) == false)
        {
            cellBg.sprite = UpgradesTableView.Instance.Images.GetSpriteByName(imageName);
        }
    }

    public void OnButtonClicked()
    {
    }
}
