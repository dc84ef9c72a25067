/// <summary>
/// Parameterless delegate that can be registered for animation notifications.
/// </summary>
public delegate void AnimationListener();
