/*
 * Schedules local notifications for reward timers and reminders through the UTNotifications
 * manager, which is initialized in Awake. Each helper maps one situation to a fixed notification
 * id and a localization key. All helpers funnel into SheduleNotification, which looks up the text,
 * optionally formats it, and schedules it only if notifications are enabled. When the app pauses,
 * it cancels ids 2 to 7 and reschedules each one whose condition still holds. Those conditions
 * read state from FreeBoxUI, PowerupBoxUI, PlayerInventory, the reward box inventory and cloud
 * variables. Ids 1, 9 and 10 are scheduled by callers during play.
 */
using System;
using UnityEngine;
using _WildCity.Map;
using MiveRix;
using CloudOnce;
using UTNotifications;


public class LocalNotificationsManager : MiveRix.Singleton<LocalNotificationsManager>
{
    /// <summary>
    /// Library manager cached in Awake. Every schedule and cancel call goes through it, so nothing
    /// can schedule before Awake has run.
    /// </summary>
    private Manager _notifications;
    private DateTime _lastTime;

    public LocalNotificationsManager()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        Debug.Log("LocalNotificationsManager Awake");

        _notifications = Manager.Instance;
        _notifications.Initialize(false, 0, false);
    }

    public void NormalChestOpen(DateTime time)
    {
        SheduleNotification(time, "NormalChestOpen", 1);
    }

    public void ApplicationQuitNoChestActive(DateTime time)
    {
        SheduleNotification(time, "NoChestActive", 2);
    }

    public void ApplicationQuitPowerupChestAvailable(DateTime time)
    {
        SheduleNotification(time, "PowerupChestNotOpened", 3);
    }

    public void ApplicationQuitFreeChestAvailable(DateTime time)
    {
        SheduleNotification(time, "FreeChestNotOpened", 4);
    }

    public void ApplicationQuitAnimalPowerupColdownFinished(DateTime time)
    {
        SheduleNotification(time, "AnimalStaminaCooldownFinished", 5);
    }

    private void ApplicationQuitLevelUpAvailable(DateTime time)
    {
        SheduleNotification(time, "LevelUpAvailable", 6);
    }

    /// <summary>
    /// Takes the first config row, in table order, whose unlock level is above the player's level.
    /// For example, level 7 against a row unlocking after 10 gives 3, which is passed into the text
    /// as {0}.
    /// </summary>
    private void ApplicationQuit24hReminder(DateTime time)
    {
        int currentLevelReached = CloudVariables.LevelReached;
        int levelsToUnlockArea = 0;

        // find next Area Unlock Level and caclulate the diff
        for (int i = 0; i < Google2u.GSAreaBoxConfig.Instance.Rows.Count; i++)
        {
            var r = Google2u.GSAreaBoxConfig.Instance.Rows[i];
            if (r._UnlockAfterLevel > currentLevelReached)
            {
                levelsToUnlockArea = r._UnlockAfterLevel - currentLevelReached;
                break;
            }
        }

        // only show notification if there is an area that hasn't been unlocked yet
        if (levelsToUnlockArea > 0)
        {
            SheduleNotification(time, "24hReminder", 7, levelsToUnlockArea);
        }
    }

    public void FreeChest(DateTime time)
    {
        SheduleNotification(time, "FreeChestReady", 9);
    }

    public void FreeLives(DateTime time)
    {
        SheduleNotification(time, "FreeLivesReady", 10);
    }

    public void OnApplicationPause(bool pause)
    {
        // Only entering pause reschedules; resuming returns at once.
        if (!pause)
        {
            return;
        }

        Debug.Log("Application entered Pause!");

        // Clearing ids 2 to 7 first means a reminder whose condition no longer holds does not fire
        // from an earlier pause.
        _notifications.CancelNotification(2);
        _notifications.CancelNotification(3);
        _notifications.CancelNotification(4);
        _notifications.CancelNotification(5);
        _notifications.CancelNotification(6);
        _notifications.CancelNotification(7);


        // The null checks cover pausing before these singletons exist. The free chest reminder
        // fires one hour after pause and the powerup reminder two hours after.
        if (FreeBoxUI.Instance != null && FreeBoxUI.Instance.FreeBoxAvailable && TutorialManager.Instance != null && TutorialManager.Instance.IsDone(TutorialManager.TutorialType.FreeBoxesUnlock))
        {
            ApplicationQuitFreeChestAvailable(DateTime.Now.AddMinutes(60));
        }
        if (PowerupBoxUI.Instance != null && PowerupBoxUI.Instance.PowerupBoxAvaiable && TutorialManager.Instance != null && TutorialManager.Instance.IsDone(TutorialManager.TutorialType.DiamondChestUnlocked))
        {
            ApplicationQuitPowerupChestAvailable(DateTime.Now.AddMinutes(120));
        }

        // A cooldown is scheduled only if it is still in the future, and at its own finish time
        // rather than at an offset.
        var time = PlayerInventory.GetAnimalsCooldownFirstFinished();
        if (time.HasValue && time.Value > DateTime.Now)
        {
            ApplicationQuitAnimalPowerupColdownFinished(time.Value);
        }


        // When boxes are stored but none is unlocking, a reminder comes after 15 minutes.
        if (!_WildCity.Rewards.RewardBoxesInventory.Instance.IsUnlockInProgress && !_WildCity.Rewards.RewardBoxesInventory.Instance.IsEmpty)
        {
            ApplicationQuitNoChestActive(DateTime.Now.AddMinutes(15));
        }


        if (PlayerInventory.CanUpgradeAnimal || PlayerInventory.CanUpgradePowerup)
        {
            ApplicationQuitLevelUpAvailable(DateTime.Now.AddMinutes(180));
        }

        // The area reminder is considered on every pause, 24 hours out. Inside, it is dropped when
        // no locked area remains.
        ApplicationQuit24hReminder(DateTime.Now.AddHours(24));


        UpdateBadgeIcon();
    }

    private void SheduleNotification(DateTime time, string key, int id, object formatParam = null)
    {
        if (_notifications.NotificationsEnabled())
        {
            // The text comes from the key Notifications.<key>.Text, e.g.
            // Notifications.FreeChestReady.Text for the free chest.
            var text = SmartLocalization.LanguageManager.Instance.GetTextValue("Notifications."+key+".Text");

            if (formatParam != null)
            {
                // string.Format replaces {0} in the localized text with the parameter; of the
                // callers here, only the 24h reminder passes one.
                text = string.Format(text, formatParam);
            }

            Debug.Log("Scheduling Notification " + key + " -> " + time);
            // Scheduled under the given id, which is the number the pause handler later cancels
            // by.
            _notifications.ScheduleNotification(time, "Wild City Rush", text, id, null, "def");
        }
        else
        {
            Debug.Log("Notifications are disabled, won't schedule notification " + key);
        }
    }

    private void UpdateBadgeIcon()
    {

    }
}
