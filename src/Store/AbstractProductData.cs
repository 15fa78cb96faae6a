/*
 * Base record for a store product. It holds the product's enum value, its store id and a purchase
 * callback, and keeps the price strings in persisted prefs so a price reported by the store
 * survives restarts. Subclasses only set ProductType; pricing and storage live here.
 */
using System;
using System.Text;

namespace Store
{
    /// <summary>
    /// Childs: Unconsumable, Consumable, Subscription
    /// </summary>
    public abstract class AbstractProductData
    {
        /// <summary>
        /// Each format is filled with PrefsName, so every product gets its own set of pref keys.
        /// </summary>
        private const string PricePrefsFormat = "{0}_PRICE";
        private const string CurrencyPrefsFormat = "{0}_CURRENCY";
        private const string FormattedPricePrefsFormat = "{0}_FORMATTED_PRICE";
        private const string CurrencyCodePrefsFormat = "{0}_CURRENCY_CODE";

        public InAppProduct InApp;
        public string InAppId = string.Empty;
        public InAppProductType ProductType;
        public string PrefsName = string.Empty;
        public bool IsActive = false;
        public string DefaultPrice = string.Empty;
        public string DefaultCurrency = string.Empty;

        private SerializedPrefsString AndroidFormattedPrice;
        private SerializedPrefsString Price;
        private SerializedPrefsString Currency;
        public SerializedPrefsString CurrencyCode;

        public Action OnPurchaseAction;

        public AbstractProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
        {
            this.InApp = inApp;
            this.InAppId = inAppId;
            this.IsActive = isActive;
            // The store id is encoded as UTF-8 and then Base64, and this value becomes the prefix
            // of every pref key for this product.
            this.PrefsName = Convert.ToBase64String(Encoding.UTF8.GetBytes(inAppId));
            this.DefaultPrice = defaultPrice;
            this.DefaultCurrency = defaultCurrency;
            this.OnPurchaseAction = onPurchaseAction;
            // Until the store reports a price, the formatted price defaults to the default price
            // and currency joined by a space, for example "0.99 USD".
            this.AndroidFormattedPrice = new SerializedPrefsString(string.Format(FormattedPricePrefsFormat, this.PrefsName), string.Format("{0} {1}", this.DefaultPrice, this.DefaultCurrency));
            this.Price = new SerializedPrefsString(string.Format(PricePrefsFormat, this.PrefsName), this.DefaultPrice);
            this.Currency = new SerializedPrefsString(string.Format(CurrencyPrefsFormat, this.PrefsName), this.DefaultCurrency);
            // The currency code starts empty and is filled in once the store reports its ISO code.
            this.CurrencyCode = new SerializedPrefsString(string.Format(CurrencyCodePrefsFormat, this.PrefsName), string.Empty);
        }

        /// <summary>
        /// Returns the stored formatted string. Only when that value is null or empty does it fall
        /// back to joining Price and Currency with a space.
        /// </summary>
        public string FormattedPrice
        {
            get
            {
                if (string.IsNullOrEmpty(AndroidFormattedPrice.Value))
                {
                    return string.Format("{0} {1}", Price.Value, Currency.Value);
                }
                return AndroidFormattedPrice.Value;
            }
        }

        /// <summary>
        /// Stores the price and currency separately. FormattedPrice uses them only when the
        /// formatted string is empty.
        /// </summary>
        public void SetPrice(string price, string currency)
        {
            Price.Value = price;
            Currency.Value = currency;
        }

        /// <summary>
        /// Overwrites the formatted string that FormattedPrice returns first.
        /// </summary>
        public void SetPrice(string formattedPrice)
        {
            AndroidFormattedPrice.Value = formattedPrice;
        }
}
}
