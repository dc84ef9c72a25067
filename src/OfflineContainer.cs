/*
 * Holds one offline-container definition read from a SimpleJSON node: an id, a name, an icon, a
 * cost and a modifier, exposed through getters only.
 */
using SimpleJSON;
using System;

[Serializable]
public class OfflineContainer : GameDataObject
{
    private int id;
    private string name;
    private string iconName;
    private double cost;
    private double modifier;

    public OfflineContainer() { }

    public OfflineContainer(JSONNode data)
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

    /// <summary>
    /// Each call overwrites all five fields; cost and modifier are read with AsDouble, so they keep
    /// double precision.
    /// </summary>
    public void SetData(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"];
        iconName = data["iconName"];
        cost = data["cost"].AsDouble;
        modifier = data["modifier"].AsDouble;
    }
}
