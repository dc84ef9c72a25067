/*
 * Serializable set of settable properties for an event bundle. It has no JSON constructor or
 * SetData, so callers set each property, and endDate is kept as an unparsed string.
 */
using System;
using SimpleJSON;

[Serializable]
public class SpecialEventBundleItem
{
    public string endDate { get; set; }
    public int id { get; set; }
    public string name { get; set; }
    public float price { get; set; }
    public int quantity { get; set; }
    public bool consumable { get; set; }
    public string desciption { get; set; }
    public string bundleID { get; set; }
}
