/*
 * The contract for scheduling a local notification at a given time and for cancelling all pending
 * ones.
 */
using System;

namespace PushNotifications
{
    public interface IPushService
    {
        void CreateLocalPush(string title, string body, DateTime time);

        void CancelAllLocalNotifications();
    }
}
