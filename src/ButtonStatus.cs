/// <summary>
/// Three button states. Normal is 0 and therefore the default.
/// </summary>
public enum ButtonStatus{Normal,Active,Deactive}
