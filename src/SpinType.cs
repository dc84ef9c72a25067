/// <summary>
/// Four spin types numbered from 0 to 3. Free is 0 and therefore the default.
/// </summary>
public enum SpinType{Free,Standard,Premium,False}
