/// <summary>
/// Four encounter kinds numbered from UFO = 0 to Spins = 3.
/// </summary>
public enum EncounterType
{
    UFO,
    Events,
    Mail,
    Spins
}
