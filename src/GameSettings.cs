using MiveRix;
using UTNotifications;

/// <summary>
/// The player's own settings; notifications are allowed through the notification service, which
/// keeps the choice between sessions.
/// </summary>
public class GameSettings : ScriptableSingleton<GameSettings>
{
    public bool AllowNotifications
    {
        get { return Manager.Instance.NotificationsEnabled(); }
        set { Manager.Instance.SetNotificationsEnabled(value); }
    }
}
