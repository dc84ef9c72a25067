/// <summary>
/// Five general categories numbered from Building = 0 to Achievement = 4.
/// </summary>
public enum GeneralType
{
    Building,
    Upgrade,
    Casino, 
    Store,
    Achievement,
}
