/// <summary>
/// Delegate that acts on one item of type T and returns nothing.
/// </summary>
public delegate void EditFunction<T>(T go);
