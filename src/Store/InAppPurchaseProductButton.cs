/*
 * Store button for a single product. It reads the product's data from the injected dictionary in
 * Start, writes the price or a bought label to its text meshes, refreshes them when the product
 * list arrives or when this product is bought, and starts a purchase through InAppController when
 * clicked.
 */
using System.Collections.Generic;
using TMPro;
using SmartLocalization;
using UnityEngine;
using Zenject;

namespace Store
{
    public class InAppPurchaseProductButton : AbstractButton
    {
        [Inject] private readonly InAppController _inAppController = default;
        [Inject] private readonly InAppDictionary _inAppDictionary = default;

        [SerializeField]
        protected InAppProduct _productType = default;
        [SerializeField]
        private List<TextMeshPro> _priceTextMeshes = new List<TextMeshPro>();

        protected AbstractProductData _productData = null;

        /// <summary>
        /// Subscriptions are tied to the enabled state, the same way as the base button.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _inAppController.OnProductListReceived += PriceRefresh;
            _inAppController.OnPurchaseSuccesses += PurchaseComplete;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _inAppController.OnProductListReceived -= PriceRefresh;
            _inAppController.OnPurchaseSuccesses -= PurchaseComplete;
        }

        /// <summary>
        /// The product data is resolved here, so PriceRefresh reads _productData only after Start
        /// has run.
        /// </summary>
        private void Start()
        {
            _productData = _inAppDictionary.GetObject(_productType);
            PriceRefresh();
        }

        /// <summary>
        /// Purchases of other products are ignored.
        /// </summary>
        private void PurchaseComplete(InAppProduct productType)
        {
            if (productType == _productType)
                PriceRefresh();
        }

        /// <summary>
        /// Returns early when there are no text meshes. A purchased non-consumable gets its
        /// collider disabled and shows the localized "Common.Bought" text; every other case shows
        /// the formatted price.
        /// </summary>
        protected virtual void PriceRefresh()
        {
            if (_priceTextMeshes.IsNullOrEmpty())
                return;

            switch (_productData.ProductType)
            {
                case InAppProductType.Consumable:
                    SetPriceText(_productData.FormattedPrice);
                    break;
                case InAppProductType.NonConsumable:
                    if ((_productData as NonConcumableProductData).IsPurchased.Value)
                    {
                        Collider.enabled = false;
                        SetPriceText(LanguageManager.Instance.GetTextValue("Common.Bought"));
                    }
                    else
                    {
                        SetPriceText(_productData.FormattedPrice);
                    }
                    break;
                default:
                    SetPriceText(_productData.FormattedPrice);
                    break;
            }
        }

        private void SetPriceText(string formattedPrice)
        {
            _priceTextMeshes.ForEach(a => a.text = formattedPrice);
        }

        /// <summary>
        /// Clicks go through InAppController, so the internet check runs before the manager is
        /// called.
        /// </summary>
        protected override void ButtonAction()
        {
            _inAppController.PurchaseProduct(_productType);
        }
    }
}
