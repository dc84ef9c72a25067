/// <summary>
/// Four actions with explicit values from 1 to 4. The default 0 is not a named action.
/// </summary>
public enum GPGSAction
{
    Leaderboard = 1,
    Achievement = 2,
    SaveGame = 3,
    LoadSave = 4
}
