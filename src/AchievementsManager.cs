using UnityEngine;

/// <summary>
/// Reports achievement progress to the social platform; the value is the count the achievement
/// tracks (items collected, level-ups done, lives used, friends beaten).
/// </summary>
public static class AchievementsManager
{
    public const string AnimalCollector    = "AnimalCollector";
    public const string PowerupCollector   = "PowerupCollector";
    public const string AnimalUpgrader     = "AnimalUpgrader";
    public const string PowerupUpgrader    = "PowerupUpgrader";
    public const string LegendaryCollector = "LegendaryCollector";
    public const string LifesUsed          = "LifesUsed";
    public const string FriendsBeaten      = "FriendsBeaten";

    public static void Update(string id, int value)
    {
        Social.ReportProgress(id, value, success =>
        {
            if (!success)
                Debug.Log("AchievementsManager: " + id + " (" + value + ") not reported");
        });
    }
}
