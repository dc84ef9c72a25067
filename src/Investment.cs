/*
 * Describes one investment read from JSON: an id, a name, an icon, a base cps, and a cost that
 * grows geometrically with the number already owned.
 */
using SimpleJSON;
using System;

[Serializable]
public class Investment : GameDataObject
{
    private int id;
    private string name;
    private string iconName;
    private double baseCps;
    private double cost;
    private double priceModifier;

    public Investment() { }

    public Investment(JSONNode data)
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

    public string IconName
    {
        get { return iconName; }
    }

    public double BaseCps
    {
        get { return baseCps; }
    }    

    public void SetData(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"];
        iconName = data["iconName"];
        baseCps = data["baseCps"].AsDouble;        
        cost = data["cost"].AsDouble;
        priceModifier = data["priceModifier"].AsDouble;
    }

    /// <summary>
    /// The result is cost × priceModifier^ownedAmount. With cost 10 and modifier 1.15, owning 0
    /// costs 10 and owning 2 costs 13.225. The cost and priceModifier fields are reachable only
    /// through this method.
    /// </summary>
    public double GetCost(int ownedAmount)
    {
        return Math.Pow(priceModifier, ownedAmount) * cost;
    }
}
