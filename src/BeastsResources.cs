/*
 * String constants for achievement and leaderboard ids. Callers pass these names instead of raw
 * strings to the game services layer. For example, Training passes achievement_trained_kid to
 * PlayGames.instance.UnlockAchievement when the tutorial ends. The class holds no state and has no
 * methods.
 */
using UnityEngine;

public static class BeastsResources
{
    /// <summary>
    /// Each value is a const, so the compiler copies it into every caller. Code that uses a value
    /// must be recompiled to see a change.
    /// </summary>
    public const string achievement_first_blood = "ACHIEVEMENT_FIRST_BLOOD_ID";
    public const string leaderboard_coin_leaders = "LEADERBOARD_COIN_LEADERS_ID";
    public const string achievement_socially_addicted_vk = "ACHIEVEMENT_SOCIALLY_ADDICTED_VK_ID";
    public const string achievement_rich_thief = "ACHIEVEMENT_RICH_THIEF_ID";
    public const string achievement_touch_the_great = "ACHIEVEMENT_TOUCH_THE_GREAT_ID";
    public const string achievement_well_played = "ACHIEVEMENT_WELL_PLAYED_ID";
    public const string achievement_socially_addicted_twitter = "ACHIEVEMENT_SOCIALLY_ADDICTED_TWITTER_ID";
    public const string leaderboard_leaderboard = "LEADERBOARD_LEADERBOARD_ID";
    public const string achievement_hawkeye = "ACHIEVEMENT_HAWKEYE_ID";
    public const string achievement_trained_kid = "ACHIEVEMENT_TRAINED_KID_ID";
    public const string achievement_hunter_666 = "ACHIEVEMENT_HUNTER_666_ID";
    public const string achievement_pure_pain = "ACHIEVEMENT_PURE_PAIN_ID";
    public const string achievement_monster_slayer = "ACHIEVEMENT_MONSTER_SLAYER_ID";
}
