/*
 * Store manager built on Unity IAP and acting as its store listener. Connection registers every
 * known product and starts Unity IAP. OnInitialized saves the controller and copies localized
 * prices into the product data, and after that purchases go to the controller. ProcessPurchase
 * grants the product through the shared ComplitePurchase path and hides progress; a failed
 * purchase only hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Store
{
    public abstract class UnityIAPManager : AbstractInAppManager, IStoreListener
    {
        protected IStoreController _controller;
        protected IExtensionProvider _extensions;

        /// <summary>
        /// Maps the game's product types to Unity IAP types; products whose type is missing here
        /// are never registered.
        /// </summary>
        private Dictionary<InAppProductType, ProductType> _productTypes = new Dictionary<InAppProductType, ProductType>()
        {
            {InAppProductType.Consumable, ProductType.Consumable},
            {InAppProductType.NonConsumable, ProductType.NonConsumable},
            {InAppProductType.Subscription, ProductType.Subscription}
        };

        #region IInAppManager
        /// <summary>
        /// Initialization runs asynchronously. Unity IAP reports back through OnInitialized or
        /// OnInitializeFailed on this object.
        /// </summary>
        public override void Connection()
        {
            ConfigurationBuilder builder = GetConfigurationBuilder();
            UnityPurchasing.Initialize(this, builder);
        }
        #endregion

        #region IStoreListener
        /// <summary>
        /// Adds each product from the dictionary under its store id, skipping any product whose
        /// type has no mapping.
        /// </summary>
        protected virtual ConfigurationBuilder GetConfigurationBuilder()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            List<AbstractProductData> dataList = _inAppDictionary.GetInAppsList();
            foreach (AbstractProductData data in dataList)
            {
                ProductType pType;
                if (_productTypes.TryGetValue(data.ProductType, out pType))
                {
                    builder.AddProduct(data.InAppId, pType);
                }
            }
            return builder;
        }

        private void InitValidator()
        {
        }

        /// <summary>
        /// Returns without saving anything if either argument is null. Products with no metadata,
        /// definition or localized price are skipped. The rest get their formatted price with every
        /// ",00" removed, so "149,00 RUB" becomes "149 RUB", plus their ISO currency code.
        /// ProductListReceived is raised only when the store returned at least one product.
        /// </summary>
        public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            if (controller == null || extensions == null)
                return;

            _controller = controller;
            _extensions = extensions;

            if (!controller.products.all.IsNullOrEmpty())
            {
                InAppController.DebugMessage("Available items:");
                foreach (var item in controller.products.all)
                {
                    if (item == null || item.metadata == null || item.definition == null || string.IsNullOrEmpty(item.metadata.localizedPriceString))
                        continue;

                    InAppController.DebugMessage(string.Format("{0} / {1}", item.definition.id, item.metadata.localizedPriceString));

                    AbstractProductData dataItem = _inAppDictionary.GetDataByInAppId(item.definition.id);

                    if (dataItem != null)
                    {
                        dataItem.SetPrice(item.metadata.localizedPriceString.Replace(",00",string.Empty));
                        dataItem.CurrencyCode.Value = item.metadata.isoCurrencyCode;
                    }
                    else
                    {
                        InAppController.DebugMessage("Not found product data for SKU: " + item.definition.id);
                    }
                }
                ProductListReceived();
            }
        }

        /// <summary>
        /// Only logs the failure; no event is raised and progress is not hidden.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            InAppController.DebugMessage(string.Format("Initialize failed: {0}", error.ToString()));
        }
        #endregion

        /// <summary>
        /// Needs _controller, which is set only by a successful OnInitialized, so Connection must
        /// have completed first.
        /// </summary>
        protected override void StartPurchase(InAppProduct productId)
        {
            InAppController.DebugMessage(string.Format("Start purchase with id {0}", productId));
            AbstractProductData product = _inAppDictionary.GetObject(productId);
            _controller.InitiatePurchase(product.InAppId);
        }

        /// <summary>
        /// Hides progress without raising any other event, so the UI only leaves the busy state.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
        {
            InAppController.DebugMessage(string.Format("Purchase failed with id {0}, reason: {1}", product.definition.id, purchaseFailureReason.ToString()));
            ConnectionStateChange(false);
        }

        /// <summary>
        /// Progress is hidden before the product is granted. Returning Complete tells Unity IAP the
        /// purchase is finished and no longer pending.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            ConnectionStateChange(false);
            ComplitePurchase(e.purchasedProduct.definition.id);
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Both validation callbacks log a message and then raise the cancel event, which
        /// InAppController forwards to its subscribers.
        /// </summary>
        public virtual void OnValidateSuccess(IPurchaseReceipt[] result)
        {
            InAppController.DebugMessage("Receipt is valid.");
            PurchaseCancel();
        }

        public virtual void OnValidateFailed()
        {
            InAppController.DebugMessage("Unity IAP: Invalid receipt, not unlocking content");
            PurchaseCancel();
        }
    }
}
