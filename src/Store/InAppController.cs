/*
 * MonoBehaviour between the UI and the injected store manager. It forwards the manager's
 * product-list, purchase-success and cancel events to its own subscribers, and toggles a
 * connecting screen while the manager reports a connection in progress. Purchases and restores are
 * passed on only after an internet check succeeds. It also keeps a persisted count of seconds the
 * app was in the foreground before the first purchase, and builds localized dialogs for purchase
 * and restore results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using Zenject;

namespace Store
{
    public sealed class InAppController : MonoBehaviour
    {
        /// <summary>
        /// Injected by Zenject; OnEnable relies on it already being set when it subscribes.
        /// </summary>
        [Inject] private readonly IInAppManager _inAppManager = default;
        [Inject] private readonly InAppDictionary _inAppDic = default;

        public event Action OnProductListReceived;
        public event Action<InAppProduct> OnPurchaseSuccesses;
        public event Action OnPurchaseCancel;
        /// <summary>
        /// Constant exposed for other code to read; nothing in this class uses it.
        /// </summary>
        public const float YieldRestoreTime = 1.5f;

        /// <summary>
        /// Set active while the manager reports a connection in progress.
        /// </summary>
        [SerializeField]
        private GameObject _connectionToStoreScreen = default;

        /// <summary>
        /// Time of the most recent resume; each elapsed interval is measured from this value.
        /// </summary>
        private DateTime _startAppTime = default;
        /// <summary>
        /// Persisted flag that turns false after the first successful purchase.
        /// </summary>
        private SerializedPrefsBool _isFirstInAppTimerActive;
        /// <summary>
        /// Persisted total of foreground seconds, in whole seconds.
        /// </summary>
        private SerializedPrefsInt _firstInAppTimer;

        #region Unity
        private void OnEnable()
        {
            _inAppManager.OnConnectionStateChange += ConnectionToStoreStateChangeHandler;
            _inAppManager.OnProductListReceived += ProductListReceivedHandler;
            _inAppManager.OnPurchaseSuccesses += PurchaseSuccessesHandler;
            _inAppManager.OnPurchaseCancel += PurchaseCancelHandler;
        }
        private void OnDisable()
        {
            _inAppManager.OnConnectionStateChange -= ConnectionToStoreStateChangeHandler;
            _inAppManager.OnProductListReceived -= ProductListReceivedHandler;
            _inAppManager.OnPurchaseSuccesses -= PurchaseSuccessesHandler;
            _inAppManager.OnPurchaseCancel -= PurchaseCancelHandler;
        }
        private void Awake()
        {
            // Both pref keys go through EncryptToBase64. The flag defaults to true and the counter
            // to 0, so a fresh install starts with the timer active and empty.
            _isFirstInAppTimerActive = new SerializedPrefsBool("INAPP_TIMER_IS_ACTIVE".EncryptToBase64(), true);
            _firstInAppTimer = new SerializedPrefsInt("INAPP_TIMER_VALUE".EncryptToBase64(), 0);
        }

        /// <summary>
        /// On pause, adds the seconds since the last resume to the counter. On resume, restarts the
        /// interval. Example: resuming at 10:00:00 and pausing at 10:02:30 adds 150. The cast to
        /// int drops fractional seconds.
        /// </summary>
        private void OnApplicationPause(bool status)
        {
            if (status)
            {
                _firstInAppTimer.Value += (int)(DateTime.Now - _startAppTime).TotalSeconds;
            }
            else
            {
                //first app start stamp
                _startAppTime = DateTime.Now;
            }
        }
        #endregion
        #region IInAppManager


        /// <summary>
        /// True, which PurchaseProduct and RestorePurchases send, shows the connecting screen;
        /// false hides it.
        /// </summary>
        private void ConnectionToStoreStateChangeHandler(bool state)
        {
            _connectionToStoreScreen.SetActive(state);
        }
        #endregion

        /// <summary>
        /// The purchase reaches the manager only if the internet check passes. A failed check has
        /// no callback here and uses the buy lost-connection message.
        /// </summary>
        public void PurchaseProduct(InAppProduct productType)
        {
            InternetConnection.CheckConnection(delegate ()
            {
                _inAppManager.PurchaseProduct(productType);
            }, null, InternetConnection.LostInternetMessage.buy);
        }

        /// <summary>
        /// Follows the same internet check as a purchase, but with the restore message.
        /// </summary>
        public void RestorePurchases()
        {
            InternetConnection.CheckConnection(delegate ()
            {
                _inAppManager.RestorePurchases();
            }, null, InternetConnection.LostInternetMessage.restore);
        }

        private void ProductListReceivedHandler()
        {
            if (OnProductListReceived != null)
                OnProductListReceived();
        }

        /// <summary>
        /// On the first successful purchase only, the flag is cleared and the time since the last
        /// resume is added once more, which ends the timer. The purchase is forwarded to
        /// subscribers in every case.
        /// </summary>
        private void PurchaseSuccessesHandler(InAppProduct productType)
        {
            if(_isFirstInAppTimerActive.Value)
            {
                _isFirstInAppTimerActive.Value = false;
                _firstInAppTimer.Value += (int)(DateTime.Now - _startAppTime).TotalSeconds;
            }

            if (OnPurchaseSuccesses != null)
                OnPurchaseSuccesses(productType);
        }

        private void PurchaseCancelHandler()
        {
            if (OnPurchaseCancel != null)
                OnPurchaseCancel();
        }

        public static void DebugMessage(string text)
        {
        }

        #region Dialogs

        /// <summary>
        /// Each getter builds a new dialog from the current localized strings, with a single OK
        /// button that has a null callback.
        /// </summary>
        public MobileSystemDialog SuccesBuy
        {
            get
            {
                return new MobileSystemDialog(
                    LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.PurchaseSuccesses"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"), null)
                    });
            }
        }

        public MobileSystemDialog SuccesRestore
        {
            get
            {
                return new MobileSystemDialog(
                    LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.RestoreSuccesses"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"), null)
                    });
            }
        }

        public MobileSystemDialog NothingToRestore
        {
            get
            {
                return new MobileSystemDialog(
                    LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.NothingToRestore"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"), null)
                    });
            }
        }

        public MobileSystemDialog AlreadyRestored
        {
            get
            {
                return new MobileSystemDialog(
                    LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.AlreadyRestored"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"), null)
                    });
            }
        }
        #endregion
    }
}
