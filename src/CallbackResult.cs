/// <summary>
/// Callback that receives a single untyped result as an object.
/// </summary>
public delegate void CallbackResult(object result);
