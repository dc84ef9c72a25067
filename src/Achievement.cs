/*
 * Holds one achievement definition read from a SimpleJSON node: an id, display texts, the amount
 * its condition needs, whether progress is shown, an icon, a reward and a variables count. Either
 * the JSONNode constructor or a later SetData call fills it. The parameterless constructor leaves
 * every field at its default until SetData runs.
 */
using SimpleJSON;
using System;

[Serializable]
public class Achievement : GameDataObject
{
    private int id;
    private string name;
    private string description;
    private int conditionAmount;
    private bool showProgression;
    private string iconName;
    private int reward;
    private int variables;

    public Achievement() { }

    public Achievement(JSONNode data)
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

    public string Description
    {
        get { return description; }
    }

    public int ConditionAmount
    {
        get { return conditionAmount; }
    }

    public bool ShowProgression
    {
        get { return showProgression; }
    }

    public string IconName
    {
        get { return iconName; }
    }

    public int Reward
    {
        get { return reward; }
    }

    public int Variables
    {
        get { return variables; }
    }

    /// <summary>
    /// Reads each key with SimpleJSON's typed accessors (AsInt, AsBool) or its string conversion.
    /// Every field is overwritten, so calling it again fully replaces the earlier data.
    /// </summary>
    public void SetData(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"];
        description = data["description"];
        conditionAmount = data["conditionAmount"].AsInt;
        showProgression = data["showProgression"].AsBool;
        iconName = data["iconName"];
        reward = data["reward"].AsInt;
        variables = data["variables"].AsInt;
    }
}
