// The services' buttons in ChooseCharacter: feedback, publisher, rate, free bolts for an ad, the store; the push reminders.
using Store;
using TMPro;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>PushController lives here, not on ProjectContext: it injects the scene's PopupManager.</summary>
    [Extra(nameof(ChooseCharacter))]
    private static void Services()
    {
        Make<PushController>("PushController");
        Make<FeedbackButon>("FeedbackButton");
        Make<PublisherButton>("PublisherButton");
        Make<RateButton>("RateButton");
        // The reward tag goes with the rewarded ad to AdvertismentController.Show, and the reward
        // comes from whatever listens for this same string, so both sides must spell it alike.
        AdShowRewardedVideo freeBolts = Make<AdShowRewardedVideo>("FreeBoltsButton", null, "_rewardTag", "Wallet.FreeBolts");
        // Analytics sits on the same object and gets the ad button's own tk2dUIItem, so one tap
        // both shows the ad and is reported under Ads with the two steps.
        Add<AnalyticsButton>(freeBolts.gameObject, "uiItem", freeBolts.GetComponent<tk2dUIItem>(), "category", "Ads", "steps", new[] { "rewarded", "free_bolts" });
        ProductButton<InAppPurchaseProductButton>("BuyBoltsButton", InAppProduct.BoltsPack);
        ProductButton<InAppPurchaseProductButton>("NoAdsButton", InAppProduct.NoAds);
        InAppPurchaseSubscribeButton subscribe = ProductButton<InAppPurchaseSubscribeButton>("SubscribeButton", InAppProduct.Subscription);
        Set(subscribe, "_monthCount", 1);
        Set(subscribe, "_pricePerDayLabel", Make<tk2dTextMesh>("PricePerDay", subscribe.transform));
        Make<InAppRestorePurchasesButton>("RestoreButton");
    }

    /// <summary>
    /// Sets the product on a new button at the scene root and gives it one Price label; it returns
    /// T so the subscription can set its own fields afterwards.
    /// </summary>
    private static T ProductButton<T>(string name, InAppProduct product) where T : InAppPurchaseProductButton
    {
        T button = Make<T>(name, null, "_productType", product);
        Set(button, "_priceTextMeshes", new[] { Make<TextMeshPro>("Price", button.transform) });
        return button;
    }
}
