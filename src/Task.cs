/*
 * Holds one task read from a SimpleJSON node: an integer id, plus a description and quest progress
 * kept as raw strings. SetData overwrites all three, so a reload replaces the earlier values.
 */
using SimpleJSON;

public class Task : GameDataObject
{
    private int id;
    private string description;
    private string questProgress;

    public Task() {}

    public Task(JSONNode data)
    {
        SetData(data);
    }

    public int Id
    {
        get { return id; }
    }

    public string Description
    {
        get { return description; }
    }

    public string QuestProgress
    {
        get { return questProgress; }
    }

    public void SetData(JSONNode data)
    {
        id = data["id"].AsInt;
        description = data["description"];
        questProgress = data["questProgress"];
    }
}
