using MiveRix;
using UnityEngine;

/// <summary>
/// The player's own settings, kept in PlayerPrefs so they last between sessions.
/// </summary>
public class GameSettings : ScriptableSingleton<GameSettings>
{
    private const string AllowNotificationsKey = "allowNotifications";

    public bool AllowNotifications
    {
        get { return PlayerPrefs.GetInt(AllowNotificationsKey, 0) == 1; }
        set { PlayerPrefs.SetInt(AllowNotificationsKey, value ? 1 : 0); }
    }
}
