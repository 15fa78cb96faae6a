/*
 * Sends and cancels Android local notifications through NotificationManager.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace PushNotifications
{
    public sealed class AndroidPushService : IPushService
    {
        public void CreateLocalPush(string title, string body, DateTime fireTime)
        {
            // Times at or before now are skipped. Later times are sent as a delay, so a time two
            // days ahead becomes a 48-hour span.
            if (fireTime.CompareTo(DateTime.Now) <= 0)
                return;

            NotificationManager.SendWithAppIcon(fireTime - DateTime.Now, title, body, Color.gray, NotificationIcon.notifyiconsmall);
        }

        public void CancelAllLocalNotifications()
        {
            NotificationManager.CancelAll();
        }
    }
}
