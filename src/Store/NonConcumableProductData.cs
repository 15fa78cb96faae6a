/*
 * Product data for non-consumables. It adds a persisted purchased flag, which ComplitePurchase
 * sets and the product button reads to show the bought state.
 */
using System;

namespace Store
{
    public sealed class NonConcumableProductData : AbstractProductData
    {
        private const string IsPurcasedPrefsFormat = "{0}_ADD";
        public SerializedPrefsBool IsPurchased;

        public NonConcumableProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
            : base(inApp, inAppId, isActive, defaultPrice, defaultCurrency, onPurchaseAction)
        {
            ProductType = InAppProductType.NonConsumable;
            // The pref key is PrefsName plus "_ADD", and the flag defaults to not purchased.
            IsPurchased = new SerializedPrefsBool(string.Format(IsPurcasedPrefsFormat, this.PrefsName), false);
        }
    }
}
