/// <summary>
/// Encounter states numbered from Idle = 0 to Holding = 4.
/// </summary>
public enum EncunterStatus
{
    Idle, Counting, Waiting, Playing, Holding
}
