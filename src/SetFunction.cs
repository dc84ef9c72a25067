/// <summary>
/// Key-based setter delegate that stores a value of type T under a string key.
/// </summary>
public delegate void SetFunction<T>(string key, T value);
