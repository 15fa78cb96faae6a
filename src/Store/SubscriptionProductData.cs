/*
 * Product data for subscriptions; the only thing it adds to the base class is its product type.
 */
using System;

namespace Store
{
    public class SubscriptionProductData : AbstractProductData
    {
        public SubscriptionProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
            : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            ProductType = InAppProductType.Subscription;
        }
    }
}
