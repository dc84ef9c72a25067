/// <summary>
/// Holds event names as string constants so that senders and listeners share one spelling. Each
/// value is identical to its constant's name.
/// </summary>
public static class EventList
{
    public const string OnCharacterSelectionChanged = "OnCharacterSelectionChanged";

    public const string OnCharacterPurchased = "OnCharacterPurchased";

    public const string FriendCodeRewardCollected = "FriendCodeRewardCollected";

    public const string OnGPGSLoginStatusChanged = "OnGPGSLoginStatusChanged";

    public const string OnSaveGameDataDidSuccess = "OnSaveGameDataDidSuccess";

    public const string OnGameDidStarted = "OnGameDidStarted";

    public const string OnGameUIDisplayStatusChanged = "OnGameUIDisplayStatusChanged";

    public const string OnTutorialEnd = "OnTutorialEnd";

    public const string OnAchievementRewardCollected = "OnAchievementRewardCollected";

    public const string OnRewardVideoReady = "OnRewardVideoReady";

    /// <summary>
    /// The value repeats the constant name letter for letter, so any code that matches this event
    /// by a literal string must use exactly this spelling.
    /// </summary>
    public const string AlterNewFirends = "AlterNewFirends";

    /// <summary>
    /// Like the other Alter entries, this string is compared only by its exact text, so changing it
    /// breaks any match made on the old text.
    /// </summary>
    public const string AlterAchievementReward = "AlterAchievementReward";

    public const string AlterGlobalEvent = "AlterGlobalEvent";
}
