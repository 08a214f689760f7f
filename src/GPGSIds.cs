/// <summary>
/// Holds string identifiers for achievements, leaderboards and one event, each named with its kind
/// as a prefix; as const values they are copied into each call site at compile time, so changing
/// one means rebuilding the code that uses it.
/// </summary>
public static class GPGSIds
{
    public const string achievement_clear_lv30 = "YOUR_ACHIEVEMENT_CLEAR_LV30_ID";
    public const string achievement_clear_lv200 = "YOUR_ACHIEVEMENT_CLEAR_LV200_ID";
    public const string leaderboard_cumulative_play_time = "YOUR_LEADERBOARD_CUMULATIVE_PLAY_TIME_ID";
    public const string achievement_clear_lv50 = "YOUR_ACHIEVEMENT_CLEAR_LV50_ID";
    public const string achievement_clear_lv10 = "YOUR_ACHIEVEMENT_CLEAR_LV10_ID";
    public const string event_fill_the_maze = "YOUR_EVENT_FILL_THE_MAZE_ID";
    public const string achievement_clear_lv100 = "YOUR_ACHIEVEMENT_CLEAR_LV100_ID";
    public const string leaderboard_cumulative_earning_star = "YOUR_LEADERBOARD_CUMULATIVE_EARNING_STAR_ID";
}
