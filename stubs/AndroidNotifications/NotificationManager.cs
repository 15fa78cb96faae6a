// Stand-in for Simple Android Notifications: scheduled notifications are kept in a list and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        notifyiconsmall
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        private static int _lastId;

        static NotificationManager()
        {
            StandIn.Engine.Resetting += () =>
            {
                Scheduled.Clear();
                _lastId = 0;
            };
        }

        /// <summary>
        /// Nothing reaches the device here: the notification is only added to Scheduled and logged,
        /// and the colour and icon arguments are ignored.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            NotificationParams notification = new NotificationParams { Id = ++_lastId, Delay = delay, Title = title, Message = message };
            Scheduled.Add(notification);
            Debug.Log(string.Format("Notification {0} in {1}: {2} / {3}", notification.Id, delay, title, message));
            return notification.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
