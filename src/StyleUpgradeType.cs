/// <summary>
/// Four style upgrade categories numbered from Background = 0 to Sound = 3.
/// </summary>
public enum StyleUpgradeType{Background,Sticker,Sky,Sound}
