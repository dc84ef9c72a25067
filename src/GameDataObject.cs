/*
 * Game data items that expose an integer Id and fill their own fields from a SimpleJSON node.
 */
using SimpleJSON;

public interface GameDataObject
{
    int Id { get; }
    void SetData(JSONNode data);
}
