using UnityEngine;
using UnityEngine.Purchasing;
using Zenject;

namespace Store
{
    /// <summary>
    /// Used when not built to mobile device, so any IAP purchase to work and give click response
    /// </summary>
    public class EditorInAppManager : AbstractInAppManager
    {
        /// <summary>
        /// Completes at once without a store, then clears the connection state that PurchaseProduct
        /// raised.
        /// </summary>
        protected override void StartPurchase(InAppProduct productType)
        {
            ComplitePurchase(_inAppDictionary.GetObject(productType).InAppId);
            ConnectionStateChange(false);
        }

        protected override void StartRestorePurchases()
        {
        }
    }
}
