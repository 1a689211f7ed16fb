// Stand-in for UTNotifications (local notifications): off until the game enables them; scheduled notifications are kept in a list and logged, none is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int Id;
        public DateTime Time;
        public string Title;
        public string Text;
    }

    public class Manager
    {
        const string EnabledKey = "UTNotifications.Enabled";
        static Manager _instance;

        readonly List<ScheduledNotification> _scheduled = new List<ScheduledNotification>();

        public static Manager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Manager();
                }
                return _instance;
            }
        }

        public List<ScheduledNotification> ScheduledNotifications
        {
            get { return _scheduled; }
        }

        public void Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
            Debug.Log("UTNotifications initialized");
        }

        /// <summary>
        /// Off until the game enables them (the device's permission); kept in PlayerPrefs.
        /// </summary>
        public bool NotificationsEnabled()
        {
            return PlayerPrefs.GetInt(EnabledKey, 0) == 1;
        }

        public void SetNotificationsEnabled(bool enabled)
        {
            PlayerPrefs.SetInt(EnabledKey, enabled ? 1 : 0);
        }

        /// <summary>
        /// A notification scheduled with the id of a pending one replaces it.
        /// </summary>
        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData, string notificationProfile)
        {
            CancelNotification(id);
            _scheduled.Add(new ScheduledNotification { Id = id, Time = triggerDateTime, Title = title, Text = text });
            Debug.Log("Notification " + id + " scheduled for " + triggerDateTime + ": " + title + " - " + text);
        }

        public void CancelNotification(int id)
        {
            _scheduled.RemoveAll(n => n.Id == id);
        }
    }
}
