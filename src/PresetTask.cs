/*
 * Holds one entry of the preset task sequence, reading its order and id as integers from JSON.
 */
using SimpleJSON;
using UnityEngine;

public class PresetTask
{
    public PresetTask(JSONNode data)
    {
        order = data["order"].AsInt;
        id = data["id"].AsInt;
    }

    int order;
    public int Order
    {
        get { return order; }
    }

    int id;
    public int Id
    {
        get { return id; }
    }
}
