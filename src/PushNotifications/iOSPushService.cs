/*
 * An IPushService whose two methods return without doing any work.
 */
using System;

namespace PushNotifications
{
    public class iOSPushService : IPushService
    {
        public void CreateLocalPush(string title, string body, DateTime fireTime)
        {

        }
        public void CancelAllLocalNotifications()
        {
        }
    }
}
