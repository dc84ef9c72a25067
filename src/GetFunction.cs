/// <summary>
/// Key-based getter delegate that returns a value of type T.
/// </summary>
public delegate T GetFunction<T>(string key);
