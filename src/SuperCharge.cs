/*
 * Extends StoreItem with a lockedByID value and a bundle id. SetData fills the base store fields
 * first, then reads "lockedByID" and "bundleID".
 */
using SimpleJSON;
using System;

[Serializable]
public class SuperCharge : StoreItem
{
    private int lockedByID;
    private string bundleID;

    public SuperCharge() { }

    public SuperCharge(JSONNode data)
    {
        SetData(data);
    }

    public int LockedByID
    {
        get { return lockedByID; }
    }

    public string BundleID
    {
        get { return bundleID; }
    }

    public override void SetData(JSONNode data)
    {
        base.SetData(data);

        lockedByID = data["lockedByID"].AsInt;
        bundleID = data["bundleID"];
    }
}
