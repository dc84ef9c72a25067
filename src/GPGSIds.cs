/// <summary>
/// Keeps the leaderboard and achievement identifier strings in one place, so calls that need them
/// refer to a named constant rather than a literal.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Leaderboard constants begin with leaderboard_ and achievement constants with achievement_.
    /// The string value is what is passed on, while the constant name only labels it.
    /// </summary>
    public const string leaderboard_task_completed = "YOUR_LEADERBOARD_TASK_COMPLETED_ID";
    public const string leaderboard_tap_all_time = "YOUR_LEADERBOARD_TAP_ALL_TIME_ID";
    public const string achievement_arent_you_tired_yet = "YOUR_ACHIEVEMENT_ARENT_YOU_TIRED_YET_ID";
    public const string achievement_tick_tock = "YOUR_ACHIEVEMENT_TICK_TOCK_ID";
    public const string achievement_gotta_go_fast = "YOUR_ACHIEVEMENT_GOTTA_GO_FAST_ID";
    public const string achievement_music_party = "YOUR_ACHIEVEMENT_MUSIC_PARTY_ID";
    public const string achievement_do_re_mi = "YOUR_ACHIEVEMENT_DO_RE_MI_ID";
    public const string achievement_blue_sky = "YOUR_ACHIEVEMENT_BLUE_SKY_ID";
    public const string leaderboard_cloud_destroyed = "YOUR_LEADERBOARD_CLOUD_DESTROYED_ID";
    public const string leaderboard_population = "YOUR_LEADERBOARD_POPULATION_ID";
}
