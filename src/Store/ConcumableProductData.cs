/*
 * Product data for consumable purchases; the only thing it adds to the base class is its product
 * type.
 */
using System;

namespace Store
{
    public sealed class ConcumableProductData : AbstractProductData
    {
        public ConcumableProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
            : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            // Set here because the base constructor never assigns ProductType.
            ProductType = InAppProductType.Consumable;
        }
    }
}
