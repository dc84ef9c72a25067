/// <summary>
/// Delegate that receives a FacebookPlayer each time player data is updated.
/// </summary>
public delegate void FacebookDataUpdateCallback(FacebookPlayer player);
