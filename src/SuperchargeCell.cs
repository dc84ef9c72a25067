/*
 * Store row for supercharges from DataCenter.Instance.SuperChargeList. Non-consumable items
 * already owned, judged by bundle id against save flags, hide the purchase button. All other items
 * show either a premium-currency price with its gem icon or a real-money price, preferring the
 * store's localized string. A click plays a sound and hands the row index to ActionController.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class SuperchargeCell : GameTableViewCell
{
    [SerializeField]
    private Image superchargeIcon;
    [SerializeField]
    private Text superchargeDescription;
    [SerializeField]
    private Text price;
    [SerializeField]
    private GameObject gemUnit;
    [SerializeField]
    private GameObject purchaseBtn;

    public override void SetRowNumber(int rowNumber)
    {
        base.SetRowNumber(rowNumber);
        RefreshInformations();
    }

    public override void RefreshInformations()
    {
        var item = DataCenter.Instance.SuperChargeList[rowNumber];
        // 根据内购和存档修改表现
        superchargeIcon.sprite = SuperchargeTableView.Sprites.GetSpriteByName(item.IconName);
        superchargeDescription.text = Localization.Get(item.Name);
        if (item.Consumable == false)
        {
            // Ownership comes from save state: "supercharge04" counts as owned when
            // MaxDailyGemReward equals 50, and "supercharge05" when IsDoubleCurrency is set.
            if ((item.BundleID.Equals("supercharge04") && GameSave.MaxDailyGemReward == 50)
                || (item.BundleID.Equals("supercharge05") && GameSave.IsDoubleCurrency))
            {
                purchaseBtn.SetActive(false);
                // The early return leaves the price text and gem icon as last set.
                return;
            }
        }
        purchaseBtn.SetActive(true);
        // A positive PremiumPrice selects gem pricing; zero or less falls back to the real-money
        // price.
        if (item.PremiumPrice > 0)
        {
            gemUnit.SetActive(true);
            price.text = "   " + item.PremiumPrice.ToString();
        }
        else
        {
            gemUnit.SetActive(false);
            if (DataCenter.ProductLocalPriceList.ContainsKey(item.BundleID))
            {
                price.text = DataCenter.ProductLocalPriceList[item.BundleID];
            }
            else
            {
                price.text = "$  " + item.Price.ToString();
            }
        }
    }

    public override void UpdateInformations()
    {
    }

    public void OnButtonClicked()
    {
        SoundManager.Instance.Play("genericClick4");
        ActionController.Instance.SuperchargePurchase(rowNumber);
    }
}
