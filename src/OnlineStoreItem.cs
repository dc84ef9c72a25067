/*
 * Extends StoreItem with a description, a bundle id and a video-reward flag. SetData loads the
 * base store fields first, then the three extra keys.
 */
using SimpleJSON;
using System;

[Serializable]
public class OnlineStoreItem : StoreItem
{
    private string desciption;
    private string bundleID;
    private bool videoReward;

    public OnlineStoreItem() { }

    public OnlineStoreItem(JSONNode data)
    {
        SetData(data);
    }

    public string Desciption
    {
        get { return desciption; }
    }

    public string BundleID
    {
        get { return bundleID; }
    }

    public bool VideoReward
    {
        get { return videoReward; }
    }

    public override void SetData(JSONNode data)
    {
        base.SetData(data);

        // The JSON key is spelled "desciption", matching the field, so the data must use that
        // spelling.
        desciption = data["desciption"];
        bundleID = data["bundleID"];
        videoReward = data["videoReward"].AsBool;
    }
}
