/*
 * Defines the store manager contract and a base class for it. The base class raises the shared
 * events, shows or hides progress whenever the connection state changes, and grants purchases.
 * Subclasses supply StartPurchase and StartRestorePurchases and report back through the protected
 * raise helpers.
 */
using System;
using Zenject;

namespace Store
{
    public interface IInAppManager
    {
        event Action OnProductListReceived;
        event Action<InAppProduct> OnPurchaseSuccesses;
        event Action OnPurchaseCancel;
        event Action<bool> OnConnectionStateChange;

        /// <summary>
        /// Empty by default; managers backed by a store override it to begin store setup.
        /// </summary>
        void Connection();
        void PurchaseProduct(InAppProduct productType);
        void RestorePurchases();
        void ShowProgressActivity();
        void HideProgressActivity();
    }

    public abstract class AbstractInAppManager : IInAppManager
    {
        /// <summary>
        /// Injected by Zenject and used to map between product enum values, store ids and product
        /// data.
        /// </summary>
        [Inject] protected readonly InAppDictionary _inAppDictionary = default;

        #region IInAppManager
        public event Action OnProductListReceived;
        public event Action<InAppProduct> OnPurchaseSuccesses;
        public event Action OnPurchaseCancel;
        public event Action<bool> OnConnectionStateChange;

        public virtual void Connection()
        {
        }

        /// <summary>
        /// Marks the connection as busy, which also shows progress, before the purchase begins.
        /// StartPurchase itself runs through UnityThreadHelper's dispatcher instead of directly in
        /// this call.
        /// </summary>
        public void PurchaseProduct(InAppProduct productType)
        {
            ConnectionStateChange(true);
            UnityThreadHelper.Dispatcher.Dispatch(() =>
            {
                StartPurchase(productType);
            });
        }

        /// <summary>
        /// Looks up the product by its store id, runs its purchase callback, and for
        /// non-consumables persists the purchased flag. The success event is raised last, so
        /// listeners that refresh the UI already see the flag set.
        /// </summary>
        public void ComplitePurchase(string productId)
        {
            AbstractProductData product = _inAppDictionary.GetDataByInAppId(productId);

            if (product.OnPurchaseAction != null)
                product.OnPurchaseAction();

            if (product.ProductType == InAppProductType.NonConsumable)
                (product as NonConcumableProductData).IsPurchased.Value = true;

            PurchaseSuccesses(product.InApp);
        }

        /// <summary>
        /// Shows progress first, then hands the restore work to the subclass.
        /// </summary>
        public void RestorePurchases()
        {
            ConnectionStateChange(true);
            StartRestorePurchases();
        }

        public virtual void ShowProgressActivity() { }
        public virtual void HideProgressActivity() { }

        #endregion
        protected abstract void StartPurchase(InAppProduct productType);
        protected abstract void StartRestorePurchases();

        protected void ProductListReceived()
        {
            if (OnProductListReceived != null)
                OnProductListReceived();
        }

        protected void PurchaseSuccesses(InAppProduct productType)
        {
            if (OnPurchaseSuccesses != null)
                OnPurchaseSuccesses(productType);
        }

        protected void PurchaseCancel()
        {
            if (OnPurchaseCancel != null)
                OnPurchaseCancel();
        }

        /// <summary>
        /// Listeners are notified before progress is shown (true) or hidden (false).
        /// </summary>
        protected void ConnectionStateChange(bool state)
        {
            if (OnConnectionStateChange != null)
                OnConnectionStateChange(state);
            if (state)
                ShowProgressActivity();
            else
                HideProgressActivity();
        }
    }
}
