/*
 * Subscription button that also shows a per-day price, worked out from the parsed price, the
 * number of months and 30 days per month.
 */
using TMPro;
using SmartLocalization;
using UnityEngine;

namespace Store
{
    public class InAppPurchaseSubscribeButton : InAppPurchaseProductButton
    {
        [SerializeField]
        private int _monthCount = 0;
        [SerializeField]
        private tk2dTextMesh _pricePerDayLabel = null;

        protected override void PriceRefresh()
        {
            base.PriceRefresh();

            // Example: a parsed price of 5.4 with _monthCount 3 gives 5.4 / 3 / 30 = 0.06, shown
            // as "0.06" in the localized description.
            float price = float.Parse(_productData.FormattedPrice);
            _pricePerDayLabel.text = string.Format(LanguageManager.Instance.GetTextValue("Store.Subscribe.Desc"), LanguageManager.Instance.GetTextValue("Store.Subscribe.Desc.Currency"), (price / _monthCount / 30f).ToString("#0.00"));
        }
    }
}
