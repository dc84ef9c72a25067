/// <summary>
/// Three states of a bar. Idle is 0 and therefore the default value.
/// </summary>
public enum BarStatus
{
    Idle, Updating, Full
}
