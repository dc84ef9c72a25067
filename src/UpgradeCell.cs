/*
 * Upgrade row for one of two base upgrades: row 0 is the miner and any other row is the offline
 * container. RefreshInformations fills the current and next level, effect text and price from
 * DataCenter and GameSave, or hides the buy controls at maximum level. UpdateInformations drives
 * the progress bar from the price percentage and switches the background between the updating and
 * full states. SetRowNumber runs both, in that order, and clicks go to the miner or container
 * purchase by row.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class UpgradeCell : GameTableViewCell
{
    [SerializeField]
    private Text currentLevel;
    [SerializeField]
    private Text nextLevel;
    [SerializeField]
    private Text description;
    [SerializeField]
    private Text nextDescription;
    [SerializeField]
    private Text price;
    [SerializeField]
    private Image progress; 
    [SerializeField]
    private GameObject buttonGroup;
    [SerializeField]
    private GameObject indicator1;
    [SerializeField]
    private GameObject indicator2;

    /// <summary>
    /// Background whose sprite comes from BaseUpgradeView's sprite set, chosen by bar status.
    /// </summary>
    [SerializeField]
    private Image cellBg;

    /// <summary>
    /// should be 0, 1, or 2
    /// </summary>
    private string[] imageNames = new string[] { "main_bg_lock", "main_bg_normal", "main_bg_on" };
    /// <summary>
    /// Set only for the miner row at maximum level and never cleared on this instance; while set,
    /// UpdateInformations leaves the bar untouched.
    /// </summary>
    private bool isMaxLevel = false;

    public override void SetRowNumber(int rowNumber)
    {
        base.SetRowNumber(rowNumber);
        RefreshInformations();
        UpdateInformations();
    }

    public override void RefreshInformations()
    {
        // 各种数字信息
        if (rowNumber == 0)
        {
            currentLevel.text = GameSave.MinerLevel.ToString();
            string suffix;
            // GetSignificantDisplay returns a value plus a separate suffix, and the two are joined
            // for display.
            description.text = Calculation.GetSignificantDisplay(DataCenter.Instance.BasicTapIncrease, out suffix) + suffix + "/" + Localization.Get("txt_tap");
            // Example: with a maximum of 100, level 99 still shows 100 as the next level; at 100
            // the buy controls are hidden.
            if (GameSave.MinerLevel < GameSetting.MaxBaseBuildingLevel)
            {
                nextLevel.text = (GameSave.MinerLevel + 1).ToString();
                nextDescription.text = Calculation.GetSignificantDisplay(DataCenter.Instance.NextBasicTapIncrease, out suffix) + suffix + "/" + Localization.Get("txt_tap");
                price.text = Calculation.GetSignificantDisplay(DataCenter.Instance.NextMinerPrice, out suffix) + suffix;
            }
            else
            {
                // Marks the row as finished so UpdateInformations stops updating the bar.
                isMaxLevel = true;
                buttonGroup.SetActive(false);
                nextLevel.gameObject.SetActive(false);
                nextDescription.gameObject.SetActive(false);
                indicator1.SetActive(false);
                indicator2.SetActive(false);
            }
        }
        else
        {
            currentLevel.text = GameSave.OfflineContainerLevel.ToString();
            string suffix;
            description.text = Calculation.GetSignificantDisplay(DataCenter.Instance.OfflineContainerVolume, out suffix) + suffix;
            if (GameSave.OfflineContainerLevel < GameSetting.MaxOfflineContainerLevel)
            {
                nextLevel.text = (GameSave.OfflineContainerLevel + 1).ToString();
                nextDescription.text = Calculation.GetSignificantDisplay(DataCenter.Instance.NextOfflineContainerVolume, out suffix) + suffix;
                price.text = Calculation.GetSignificantDisplay(DataCenter.Instance.NextOfflineContainerPrice, out suffix) + suffix;
            }
            else
            {
                buttonGroup.SetActive(false);
                nextLevel.gameObject.SetActive(false);
                nextDescription.gameObject.SetActive(false);
                indicator1.SetActive(false);
                indicator2.SetActive(false);
                // At maximum level the container row sets the Idle background here.
                UpdateBarStatus(BarStatus.Idle);
            }
        }
    }

    public override void UpdateInformations()
    {
        // 各种进度条信息
        if (!isMaxLevel)
        {
            // A fraction of the next price; 1.0 or more selects the full background, and e.g. 0.4
            // fills 40% of the bar with the updating background.
            float progressAmount = rowNumber == 0 ? DataCenter.Instance.MinerPricePercentage : DataCenter.Instance.OfflineContainerPricePercentage;
            if (progressAmount >= 1.0f)
            {
                UpdateBarStatus(BarStatus.Full);
            }
            else
            {
                UpdateBarStatus(BarStatus.Updating);
            }
            progress.fillAmount = progressAmount;
        }
    }

    public void UpdateBarStatus(BarStatus newStatus)
    {
        string imageName = imageNames[(int)newStatus];
        // Compared by name so the sprite is swapped only when the status changes.
        if (cellBg.sprite.name.Equals(imageName) == false)
        {
            cellBg.sprite = BaseUpgradeView.Instance.BaseUpgradeImages.GetSpriteByName(imageName);
        }
    }

    public void OnButtonClicked()
    {
        // Same split as RefreshInformations: any nonzero row buys the container upgrade.
        if (rowNumber == 0)
        {
            ActionController.Instance.MinerPurchase();
        }
        else
        {
            ActionController.Instance.OfflineContainerPurchase();
        }
    }
}
