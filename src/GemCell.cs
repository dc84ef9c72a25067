/*
 * Shows one row of the online store. RefreshInformations reads the store item for the row,
 * resolves its mapped bundle id, and fills the name, description, price and button state. Two
 * mapped ids, "free_gems" and "free_notes", are shown as watch-video offers instead of purchases.
 * The resolved bundleID is the state that the click and reward handlers share, so
 * RefreshInformations (run from SetRowNumber) must come before OnButtonClicked. A click either
 * starts an in-app purchase for the row or shows a rewarded video whose callback, GetReward,
 * grants currency.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

public class GemCell : GameTableViewCell
{
    [SerializeField]
    private Image gemIcon;
    [SerializeField]
    private Text gemName;
    [SerializeField]
    private Text gemDescription;
    [SerializeField]
    private Image recommandIcon;
    [SerializeField]
    private Text recommandText;
    [SerializeField]
    private Text price;
    [SerializeField]
    private Button purchaseButton;
    /// <summary>
    /// Mapped bundle id from the last refresh; while still empty, a click falls through to the
    /// default purchase branch.
    /// </summary>
    private string bundleID = string.Empty;

    public override void SetRowNumber(int rowNumber)
    {
        base.SetRowNumber(rowNumber);
        // A reused cell bound to a new row needs a full refresh, since every field depends on that
        // row's store item.
        RefreshInformations();
    }

    void OnEnable()
    {
        // Paired with OnDisable so a hidden or pooled cell stops receiving ad-ready events.
        EventManager.StartListening("OnRewardVideoReady", OnRewardVideoReady);
    }

    void OnDisable()
    {
        EventManager.StopListening("OnRewardVideoReady", OnRewardVideoReady);
    }

    protected void OnRewardVideoReady(object result)
    {
        // Only the video rows depend on ad availability; purchase rows keep the button state set
        // in RefreshInformations.
        if (bundleID == "free_gems" || bundleID == "free_notes")
        {
            purchaseButton.interactable = PluginWrapper.Instance.IsVideoAvailable;
        }
    }

    public override void RefreshInformations()
    {
        // rowNumber indexes OnlineStoreList directly, so the table must pass a row already shifted
        // past any special-event rows.
        var item = DataCenter.Instance.OnlineStoreList[rowNumber];
        gemIcon.sprite = SpriteDicCenter.Instance.GemViewImages.GetSpriteByName(item.IconName);
        gemDescription.text = string.Empty;
        // Every later lookup (discount, local price and the click switch) uses this mapped id, not
        // the item's raw BundleID.
        bundleID = PluginWrapper.Instance.GetMappingPackageBundleId(item.BundleID);
        if (item.VideoReward == false)
        {
            gemName.text = string.Format(Localization.Get(item.Name), item.Quantity);
            float discount;
            // The discount line appears only when the description is not "N/A" and a positive
            // discount is stored; e.g. a discount of 0.123 becomes CeilToInt(12.3) = 13 in the
            // format.
            if (item.Desciption.Equals("N/A") == false && DataCenter.Instance.ItemDiscount.TryGetValue(bundleID, out discount) && discount > 0f)
            {
                gemDescription.text = string.Format(Localization.Get(item.Desciption), Mathf.CeilToInt(discount * 100));
            }
            string localPrice;
            // A store-supplied local price string wins; otherwise the configured price is shown
            // after a dollar sign.
            if (DataCenter.ProductLocalPriceList.TryGetValue(bundleID, out localPrice))
            {
                price.text = localPrice;
            }
            else
            {
                price.text = "$ " + item.Price.ToString();
            }

            purchaseButton.interactable = true;
        }
        else
        {
            if (bundleID == "free_gems")
            {
                // For the gem video row, the name is formatted with the item's fixed quantity.
                gemName.text = string.Format(Localization.Get(item.Name), item.Quantity);
            }
            else
            {
                // The notes reward is ExchangeList[0].Quantity times BasicInvestmentIncrease, with
                // the multiplier floored at 1; e.g. quantity 200 gives 200 at multiplier 0.5 and
                // 600 at multiplier 3.
                var exchange = DataCenter.Instance.ExchangeList[0];
                double rewardNotes = System.Math.Max(1, DataCenter.Instance.BasicInvestmentIncrease) * exchange.Quantity;
                string suffix;
                gemName.text = string.Format(Localization.Get(item.Name), Calculation.GetSignificantDisplay(rewardNotes, out suffix) + suffix);
            }
            // Video rows can be pressed only while an ad is available; OnRewardVideoReady updates
            // this later.
            purchaseButton.interactable = PluginWrapper.Instance.IsVideoAvailable;
            price.text = Localization.Get("txt_watch_video");
        }
    }

    public override void UpdateInformations()
    {
    }

    public void OnButtonClicked()
    {
        switch (bundleID)
        {
            case "free_gems":
                // In the editor the gem row skips the video and grants the reward directly; the
                // notes row always goes through ShowVideo.
                if (Application.isEditor)
                {
                    GetReward(true);
                }
                else
                {
                    ShowVideo();
                }
                break;
            case "free_notes":
                ShowVideo();
                break;
            default:
                // Any other id is a real purchase, identified by the store row and the mapped
                // bundle id.
                ActionController.Instance.InAppPurchase(rowNumber, bundleID);
                break;
        }
    }

    public void ShowVideo()
    {
        if (PluginWrapper.Instance.IsVideoAvailable)
        {
            // The callback is a static field on PluginWrapper, so it is set just before the ad is
            // shown, and the cell that called ShowVideo last is the one that receives the result.
            PluginWrapper.rewardVideoCallback = new PluginWrapper.resultCallback(GetReward);
            PluginWrapper.Instance.ShowVideoAd();
        }
        // Re-read after the attempt so the button reflects whether another video is ready.
        purchaseButton.interactable = PluginWrapper.Instance.IsVideoAvailable;
    }

    public void GetReward(bool success)
    {
        // A failed or skipped video gives nothing.
        if (!success)
        {
            return;
        }
        // The grant is passed as a delegate to PlayEffect at the button position, so its timing
        // follows that effect.
        TapEffectController.Instance.PlayEffect("1", purchaseButton.transform.position, delegate()
        {
            // The notes row pays the notes it shows, scaled as in RefreshInformations.
            if (bundleID == "free_notes")
            {
                ActionController.Instance.GainMainCurrencyWithModifier(DataCenter.Instance.ExchangeList[0].Quantity, ActionSource.Gift);
            }
            else
            {
                // Any other video row gives one unit of premium currency.
                ActionController.Instance.GainPremiumCurrency(1, ActionSource.Gift);
            }
        }, true);
    }
}
