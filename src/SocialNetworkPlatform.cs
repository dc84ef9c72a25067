/// <summary>
/// The sharing popup's button index for each platform.
/// </summary>
public enum SocialNetworkPlatform{Facebook,Twitter}
