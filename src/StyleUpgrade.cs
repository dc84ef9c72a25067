/*
 * Holds one style upgrade, read once from JSON in the constructor: an id, texts, an icon, an
 * integer condition and a type string. Unlike the GameDataObject classes, it has no SetData or
 * parameterless constructor, so an instance cannot be reloaded after it is created.
 */
using SimpleJSON;

public class StyleUpgrade
{
    private int id;
    private string name;
    private string description;
    private string iconName;
    private int condition;
    private string type;

    public StyleUpgrade(JSONNode data)
    {
        id = data ["id"].AsInt;
        name = data ["name"];
        description = data ["description"];
        iconName = data ["iconName"];
        condition = data ["condition"].AsInt;
        type = data ["type"];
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

    public string IconName
    {
        get { return iconName; }
    }

    public int Condition
    {
        get { return condition; }
    }

    public string Type
    {
        get { return type; }
    }
}
