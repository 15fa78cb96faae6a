/*
 * Holds static push-request state: a settable number for the last level passed and an availability
 * flag that always returns false.
 */
using UnityEngine;

namespace PushNotifications
{
    public class PushRequest : MonoBehaviour
    {
        /// <summary>
        /// Prefs key names go through EncryptToBase64 once, when the static fields first
        /// initialize.
        /// </summary>
        private static string requestAfterTutorialAvailablePrefsName = "Services.RequestForPushesAfterTutorialAvailable".EncryptToBase64();

        private static string requestForLevelAvailablePrefsName = "Servises.PushRequestForLevel8Available".EncryptToBase64();

        private static SerializedPrefsBool requestAfterTutorialAvailable;

        private static SerializedPrefsBool requestForLevel8Available;

        private static int lastLevelPassed = 0;

        public static int LastLevelPassed
        {
            get { return lastLevelPassed; }
            set { lastLevelPassed = value; }
        }

        public static bool IsRequestAvailable
        {
            get
            {
                return false;
            }
        }
    }
}
