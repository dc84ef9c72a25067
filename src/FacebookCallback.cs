/// <summary>
/// Parameterless delegate for notifications that need no data.
/// </summary>
public delegate void FacebookCallback();
