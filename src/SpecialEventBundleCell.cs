/*
 * Store row for a time-limited bundle. The table sets item and TimesupAction before binding. Each
 * refresh restarts the countdown to the item's end date, shows the name and price, and stores the
 * mapped bundle id that the purchase click sends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CalviNor;

public class SpecialEventBundleCell : GameTableViewCell
{
    [SerializeField]
    private Text gemName;
    [SerializeField]
    private Text price;
    [SerializeField]
    private TimerText timerText;

    public UnityAction TimesupAction;

    private string bundleID = string.Empty;
    public SpecialEventBundleItem item { get; set; }

    public override void SetRowNumber(int rowNumber)
    {
        base.SetRowNumber(rowNumber);
        RefreshInformations();
    }

    public override void RefreshInformations()
    {
        // Without an item the cell keeps its previous content.
        if (item == null) return;
        // Seconds left are the end date minus the current UTC time, truncated, so a past end date
        // gives a negative count; an unparseable endDate makes Convert.ToDateTime throw.
        var end = Convert.ToDateTime(item.endDate);
        timerText.StartTimer((int)(end - DateTime.UtcNow).TotalSeconds, TimesupAction);

        gemName.text = string.Format(Localization.Get(item.name), item.quantity);
        bundleID = PluginWrapper.Instance.GetMappingPackageBundleId(item.bundleID);

        string localPrice;
        if (DataCenter.ProductLocalPriceList.TryGetValue(bundleID, out localPrice))
        {
            price.text = localPrice;
        }
        else
        {
            price.text = "$ " + item.price.ToString();
        }
    }

    public override void UpdateInformations()
    {
    }

    public void OnButtonClicked()
    {
        // Row -1 is passed because the item comes from the bundle dictionary, not from a store
        // row.
        ActionController.Instance.InAppPurchase(-1, bundleID);
    }
}
