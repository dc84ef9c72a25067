/*
 * Holds credit records and a list of them parsed from a JSON string, which ToString turns back
 * into JSON through Newtonsoft.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class RemoteCredit
{
    public RemoteCredit(string id, string productType, string message, int quantity, string source)
    {
        Id = id;
        ProductType = productType;
        Message = message;
        Quantity = quantity;
        Source = source;
    }

    public string ProductType { get; set; }
    public string Message { get; set; }
    public int Quantity { get; set; }
    public string Source { get; set; }
    public string Id { get; set; }
}

public class RemoteCreditCollection
{
    public List<RemoteCredit> RemoteCreditList;

    public RemoteCreditCollection(string remoteCredits)
    {
        RemoteCreditList = remoteCredits.DeserializeJsonObject<List<RemoteCredit>>();
    }

    public override string ToString()
    {
        // The list is serialized as a JSON array with one object per credit, keyed by property
        // name.
        return JsonConvert.SerializeObject(RemoteCreditList);
    }
}
