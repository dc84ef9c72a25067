/// <summary>
/// Menu sections numbered from 0 to 5. Hiden is set to -1 so that it stays outside that range.
/// </summary>
public enum MenuContent{Building,Upgrade,Casino,Customization,Purchase,GameService,Hiden = -1}
