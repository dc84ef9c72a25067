/*
 * Holds one miner definition loaded from a SimpleJSON node: an id, a name, an icon, a cost, a
 * modifier and a building level, all exposed through getters only.
 */
using SimpleJSON;
using System;

[Serializable]
public class Miner : GameDataObject
{
    private int id;
    private string name;
    private string iconName;
    private double cost;
    private double modifier;
    private int buildingLevel;

    public Miner() { }

    public Miner(JSONNode data)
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

    public double Cost
    {
        get { return cost; }
    }

    public double Modifier
    {
        get { return modifier; }
    }

    public int BuildingLevel
    {
        get { return buildingLevel; }
    }

    /// <summary>
    /// Overwrites every field from the node, so it can be called again to replace the data. Numeric
    /// keys use SimpleJSON's AsDouble and AsInt conversions.
    /// </summary>
    public void SetData(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"];
        iconName = data["iconName"];
        cost = data["cost"].AsDouble;
        modifier = data["modifier"].AsDouble;
        buildingLevel = data["buildingLevel"].AsInt;
    }
}
