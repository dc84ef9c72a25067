/// <summary>
/// Callback that takes a double amount together with its ActionSource.
/// </summary>
public delegate void MethodDoubleAndSource(double d,ActionSource source);
