/// <summary>
/// Callback that takes an integer amount together with its ActionSource.
/// </summary>
public delegate void MethodIntAndSource(int n,ActionSource source);
