/// <summary>
/// Lookup in try-pattern style: returns whether the key converted, with the value through out.
/// </summary>
public delegate bool ConvertFuntion<T>(string key, out T value);
