/*
 * Checks project-wide services from ChooseCharacter: voting and rating, feedback links, reminders
 * scheduled on pause, rewarded ads, store purchases and analytics events. The host's recorders
 * (OpenedUrls, NotificationManager.Scheduled, AppMetrica.Events, Dialogs.Open) are read directly,
 * so each test sees exactly what the game sent. Project<T> resolves services from the
 * ProjectContext, which lives across scenes. OpenVote recreates the vote trigger: it sets level 3,
 * confirms a request is available, records that level as shown, then opens the popup with a
 * counted close callback.
 */
using System;
using System.Linq;
using Advertisment;
using Assets.SimpleAndroidNotifications;
using StandIn;
using Store;
using UnityEngine;
using Xunit;
using Zenject;
using static Play;

/// <summary>Vote and rate, feedback, push reminders, ads and rewards, the store and analytics, from ChooseCharacter.</summary>
public class ServicesTests
{
    /// <summary>
    /// Resolves from the ProjectContext container rather than the scene's, so the same instance
    /// serves every scene.
    /// </summary>
    private static T Project<T>() => ProjectContext.Instance.Container.Resolve<T>();

    /// <summary>Opens the vote popup as PopupWin does after a win that leaves CurrentLevel at 3; counts its close callback.</summary>
    private static Func<int> OpenVote()
    {
        // Level 3 is one at which a vote request is available, which the next assertion confirms.
        GameSettings.CurrentLevel = 3;
        Assert.True(Project<VotePopupRequestChecker>().RequestAvailable);
        // Recording the level as shown is what later stops the checker from offering the vote
        // again at level 3.
        GameSettings.LastShowVotePopupLevel = GameSettings.CurrentLevel;
        int closed = 0;
        Popups.ShowPopup(PopupId.Vote, null, new Action(() => closed++));
        Run("seconds 0.3");
        // The counter is read when the Func is called, so callers see closes that happen after
        // OpenVote returns.
        return () => closed;
    }

    [Fact]
    public void VoteTwoStars_FeedbackSendShowsWithText_OpensMail_NotOfferedAgain()
    {
        ToChooseCharacter();
        Func<int> closed = OpenVote();
        // Two stars lead to the feedback frame after the 1.1-second transition, and Send stays
        // hidden until text is entered.
        Run("tap Star2", "seconds 1.1");
        Assert.Equal("FeedbackShown", Host.Find("FeedbackFrame").transform.parent.name);
        Assert.False(Shown("SendButton"));
        Host.Find("Input").GetComponent<tk2dUITextInput>().Text = "More levels";
        Run("tap SendButton", "seconds 0.5");
        // The subject and the typed text go into the mail link URL-encoded, with each space as
        // %20.
        Assert.StartsWith("mailto:feedback@studio.example?subject=Rate%20feedback", Host.OpenedUrls.Single());
        Assert.Contains("More%20levels", Host.OpenedUrls[0]);
        // Sending leaves no dialog or popup open, and the close callback runs once.
        Assert.Null(Dialogs.Open);
        Assert.False(Popups.IsAnyPopupsOpened);
        Assert.Equal(1, closed());
        GameSettings.CurrentLevel = 5;
        // After a low vote the checker refuses even at level 5.
        Assert.False(Project<VotePopupRequestChecker>().RequestAvailable);
    }

    [Fact]
    public void FeedbackAndPublisherOpenOnline_OfflineOpenNothing()
    {
        ToChooseCharacter();
        Run("tap FeedbackButton", "tap PublisherButton");
        Assert.StartsWith("mailto:support@studio.example?subject=Feedback", Host.OpenedUrls[0]);
        Assert.Equal(2, Host.OpenedUrls.Count);
        // Online, each button opens one URL; offline, neither opens anything, so the count stays
        // at 2.
        Run("offline", "tap FeedbackButton", "tap PublisherButton");
        Assert.Equal(2, Host.OpenedUrls.Count);
    }

    [Fact]
    public void PauseSchedulesFiveLocalizedReminders_ResumeCancelsThem()
    {
        ToChooseCharacter();
        Run("pause");
        // Delays rounded to whole days give the reminder schedule of 1, 3, 7, 14 and 21 days.
        Assert.Equal(new[] { 1, 3, 7, 14, 21 }, NotificationManager.Scheduled.Select(n => (int)Math.Round(n.Delay.TotalDays)));
        Assert.All(NotificationManager.Scheduled, n => Assert.Equal("Runner Game", n.Title));
        // The fifth reminder's text is one of two messages.
        Assert.Contains(NotificationManager.Scheduled[4].Message, new[] { "We have kept your bolts safe. Come back!", "Ready for another run?" });
        Run("resume");
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void PushPopupYesRecordsTheAnswerAndSchedulesTheReminders()
    {
        ToChooseCharacter();
        int closed = 0;
        Popups.ShowPopup(PopupId.Push, null, new Action(() => closed++));
        // Yes schedules the five reminders, closes the popup once and logs a Pushes event with the
        // yes_button key.
        Run("seconds 0.3", "tap YesButton");
        Assert.Equal(5, NotificationManager.Scheduled.Count);
        Assert.Equal(1, closed);
        Assert.Equal("Pushes {\"yes_button\":\"\"}", AppMetrica.Events.Last());
        GameSettings.CurrentLevel = 3;
        // Answering the push popup does not use up the vote at level 3.
        Assert.True(Project<VotePopupRequestChecker>().RequestAvailable);
    }

    [Fact]
    public void RewardedAdForFreeBoltsGrowsTheWalletBy100()
    {
        ToChooseCharacter();
        int bolts = PlayerWallet.Bolts;
        // The reward arrives within one frame and adds 100 bolts.
        Run("tap FreeBoltsButton", "frames 1");
        Assert.Equal(bolts + 100, PlayerWallet.Bolts);
    }

    [Fact]
    public void StoreShowsPrices_UnpaidPurchaseShowsTheStoreScreenThenChangesNothing()
    {
        ToChooseCharacter();
        Assert.Equal("0.99", Text("Price"));
        Assert.False(Shown("Screen"));
        Assert.False(Shown("RestoreButton"));
        int bolts = PlayerWallet.Bolts;
        // SimulateClick starts the purchase at once, so the store screen's connecting label can be
        // read right away.
        Host.Find("NoAdsButton").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.Equal("Connecting to Google Play...", Host.Find("Screen").transform.Find("Label").GetComponent<TMPro.TextMeshPro>().text);
        // The purchase is not paid, so one frame later the screen is gone and bolts, the NoAds
        // flag and ads are all as before.
        Run("tap BuyBoltsButton", "frames 1");
        Assert.False(Shown("Screen"));
        Assert.Equal(bolts, PlayerWallet.Bolts);
        Assert.False(((NonConcumableProductData)Project<InAppDictionary>().GetObject(InAppProduct.NoAds)).IsPurchased.Value);
        Assert.False(AdvertismentController.Instance.AdsDisabled);
    }

    [Fact]
    public void AnalyticsButtonSendsItsCategoryAndSteps_StarsSendTheVote()
    {
        ToChooseCharacter();
        Run("tap FreeBoltsButton");
        OpenVote();
        Run("tap Star3");
        // Only two events are recorded, in order: the rewarded ad's category and steps, then the
        // 3_smile vote.
        Assert.Equal(new[] { "Ads {\"rewarded\":{\"free_bolts\":\"\"}}", "Vote {\"3_smile\":\"\"}" }, AppMetrica.Events);
    }

    [Fact]
    public void FourOrFiveStarsOpenTheStoreAndClearTheVotingFlag_ThreeOrFewerOpenTheFeedback()
    {
        ToChooseCharacter();
        OpenVote();
        // Three stars open the feedback frame instead of a store link and leave voting available.
        Run("tap Star3", "seconds 1.1");
        Assert.Empty(Host.OpenedUrls);
        Assert.Equal("FeedbackShown", Host.Find("FeedbackFrame").transform.parent.name);
        Assert.True(RateController.Instance.IsVotingAvailibale.Value);
        // Four stars open the store page, clear the voting flag and close everything, so no
        // further vote request is made.
        Run("tap Star4", "seconds 0.6");
        Assert.Equal("market://details?id=com.example.runnergame", Host.OpenedUrls.Single());
        Assert.False(RateController.Instance.IsVotingAvailibale.Value);
        Assert.False(Popups.IsAnyPopupsOpened);
        Assert.False(Project<VotePopupRequestChecker>().RequestAvailable);
    }

    [Fact]
    public void ClosingTheVoteUnvotedAsksFirst()
    {
        ToChooseCharacter();
        Func<int> closed = OpenVote();
        Run("tap CloseButton");
        Assert.Equal("Close without rating?", Dialogs.Open.Message);
        // Dialog button 1 keeps the vote popup open; button 0 closes it.
        Run("dialog 1", "seconds 0.5");
        Assert.True(Popups.IsAnyPopupsOpened);
        Run("tap CloseButton", "dialog 0", "seconds 0.5");
        Assert.False(Popups.IsAnyPopupsOpened);
        Assert.Equal(1, closed());
        GameSettings.CurrentLevel = 5;
        // Closing without a vote leaves level 5's request available.
        Assert.True(Project<VotePopupRequestChecker>().RequestAvailable);
    }

    [Fact]
    public void VoteIsOfferedOnlyAtLevels3And5_OncePerLevel()
    {
        ToChooseCharacter();
        VotePopupRequestChecker checker = Project<VotePopupRequestChecker>();
        // The assignment inside Where sets CurrentLevel to each of levels 1 to 7 before the
        // checker is asked; the > 0 is always true and only orders the two steps.
        int[] offered = Enumerable.Range(1, 7).Where(level => (GameSettings.CurrentLevel = level) > 0 && checker.RequestAvailable).ToArray();
        Assert.Equal(new[] { 3, 5 }, offered);
        GameSettings.LastShowVotePopupLevel = 5;
        // Once level 5 is recorded as shown, it is not offered again.
        Assert.False(checker.RequestAvailable);
    }

    [Fact]
    public void RewardReachesOnlyTheListenerOfItsTag_AnyLetterCase()
    {
        ToChooseCharacter();
        Wallet wallet = PlayerWallet;
        int bolts = wallet.Bolts;
        // Rewards tagged for the gameplay listeners change no bolts, while the lower-case wallet
        // tag still reaches the free-bolts listener and adds 100.
        AdvertismentController.Instance.Show(AdType.Rewarded, "Gameplay.DoubleProfit");
        AdvertismentController.Instance.Show(AdType.Rewarded, "Gameplay.RevivePlayer");
        Run("frames 1");
        Assert.Equal(bolts, wallet.Bolts);
        AdvertismentController.Instance.Show(AdType.Rewarded, "wallet.freebolts");
        Run("frames 1");
        Assert.Equal(bolts + 100, wallet.Bolts);
    }

    [Fact]
    public void OnlyAPaidPurchaseRunsTheActionAndMarksTheProductBought()
    {
        ToChooseCharacter();
        // The first tap goes unpaid, so the price label still reads 0.99.
        Run("tap NoAdsButton", "frames 1");
        Assert.Equal("0.99", Host.Find("NoAdsButton").transform.Find("Price").GetComponent<TMPro.TextMeshPro>().text);
        // Only the purchase after this call is paid.
        Billing.PayNextPurchase();
        Run("tap NoAdsButton", "frames 1");
        Assert.Equal("Bought", Host.Find("NoAdsButton").transform.Find("Price").GetComponent<TMPro.TextMeshPro>().text);
        // A paid NoAds disables ads, so an interstitial Show returns false.
        Assert.True(AdvertismentController.Instance.AdsDisabled);
        Assert.False(AdvertismentController.Instance.Show(AdType.Interstitial));
        Assert.False(Shown("Screen"));
    }
}
