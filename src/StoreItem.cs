/*
 * Describes one purchasable item: its price in real money or premium currency, quantity,
 * consumability and promotion display data, loaded from a SimpleJSON node. SetData is virtual, so
 * OnlineStoreItem and SuperCharge extend it by calling it first and then reading their own keys.
 * The JSONNode constructor calls the overriding version.
 */
using UnityEngine;
using System;
using SimpleJSON;

[Serializable]
public class StoreItem : GameDataObject
{
    private int id;
    private string name;
    private float price;
    private int premiumPrice;
    private int quantity;
    private string iconName;
    private bool consumable;
    private bool isPromoted;
    private string tagColor;
    private string promotionIcon;
    private string promotionDescription;
    private bool showIfAvailable;

    public StoreItem() { }

    public StoreItem(JSONNode data)
    {
        SetData(data);
    }

    public int Id
    {
        get { return id; }
    }

    public string Name
    {
        get { return name; }
    }

    public float Price
    {
        get { return price; }
    }

    public int PremiumPrice
    {
        get { return premiumPrice; }
    }

    public int Quantity
    {
        get { return quantity; }
    }

    public string IconName
    {
        get { return iconName; }
    }

    public bool Consumable
    {
        get { return consumable; }
    }

    public bool IsPromoted
    {
        get { return isPromoted; }
    }

    public string TagColor
    {
        get { return tagColor; }
    }

    public string PromotionIcon
    {
        get { return promotionIcon; }
    }

    public string PromotionDescription
    {
        get { return promotionDescription; }
    }

    public bool ShowIfAvailable
    {
        get { return showIfAvailable; }
    }

    /// <summary>
    /// Chosen from price alone: 0.99 gives RealCurrency, while 0 or a negative price gives
    /// PremiumCurrency, whatever premiumPrice holds.
    /// </summary>
    public StoreCurrency CurrencyType
    {
        get { return (price > 0) ? StoreCurrency.RealCurrency : StoreCurrency.PremiumCurrency; }
    }

    /// <summary>
    /// Each call overwrites all twelve fields, so reloading replaces the item completely; price is
    /// read with AsFloat and premiumPrice with AsInt.
    /// </summary>
    public virtual void SetData(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"];
        price = data["price"].AsFloat;
        premiumPrice = data["premiumPrice"].AsInt;
        quantity = data["quantity"].AsInt;
        iconName = data["iconName"];
        consumable = data["consumable"].AsBool;
        isPromoted = data["isPromoted"].AsBool;
        tagColor = data["tagColor"];
        promotionIcon = data["promotionIcon"];
        promotionDescription = data["promotionDescription"];        
        showIfAvailable = data["showIfAvailable"].AsBool;
    }
}
