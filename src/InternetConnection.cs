using System;
using UnityEngine;

public class InternetConnection
{
    /// <summary>
    /// What the player was doing when the connection was missing; none shows no message.
    /// </summary>
    public enum LostInternetMessage
    {
        none,
        transition,
        buy,
        restore
    }

    /// <summary>
    /// Runs onSuccess at once when the device is online; otherwise runs onFail and shows the
    /// lost-connection message of that kind.
    /// </summary>
    public static void CheckConnection(Action onSuccess, Action onFail, LostInternetMessage message)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (onSuccess != null)
            {
                onSuccess();
            }

            return;
        }

        if (onFail != null)
        {
            onFail();
        }

        if (message != LostInternetMessage.none)
        {
            Debug.Log("No internet connection (" + message + ")");
        }
    }
}
