/*
 * Checks the game's links to outside services. These are interstitial ads paced by turns and time,
 * the no-ads offer and its video, in-app purchase and restore, race-unlock videos, achievements
 * and leaderboards, and the analytics events for tutorials, ads and purchases. Events returns each
 * recorded event's parameters for a name, and Shown reports whether a singleton's object is
 * active. EngineHost.SetOnline decides whether a video or purchase opens the no-internet menu
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// The query is lazy, so Count, Single and All see the events recorded up to that moment.
    /// </summary>
    static IEnumerable<Dictionary<string, string>> Events(string name)
    {
        return Analytics.MonoSingleton<Analytics.Flurry>.Instance.Events.Where(e => e.Key == name).Select(e => e.Value);
    }

    static bool Shown<T>() where T : Component { return MonoBehaviourSingleton<T>.Instance.gameObject.activeSelf; }

    [Fact]
    public void InterstitialsFollowTurnsAndTimeTheOfferFollowsEveryThirdAndItsVideoStopsAdsFor180s()
    {
        NewGame("Gauls");
        // Starting at 8 turns puts the first interstitial two ended turns away.
        Res.AdsTurns = 8;
        Do("click EndTurn");
        Assert.Empty(Events("WATCH_ADS"));
        Do("click EndTurn");                       // 10 turns
        Assert.Single(Events("WATCH_ADS"));
        Do("click EndTurn", "click EndTurn", "click EndTurn");
        Assert.Single(Events("WATCH_ADS"));        // 3 turns, under 60 s
        // Setting AdsTimer to 60 lets the next ended turn show an interstitial.
        Res.AdsTimer = 60;
        Do("click EndTurn");
        Assert.Equal(2, Events("WATCH_ADS").Count());
        Assert.False(Shown<NoAdsMenu>());
        Res.AdsTurns = 9;
        // After two interstitials, the third one is followed by the no-ads offer.
        Assert.Contains("NoAdsMenu:", Do("click EndTurn"));
        Assert.All(Events("WATCH_ADS"), e => Assert.Equal("AT_INTERSTITIAL", e["WATCH_ADS_TYPE"]));

        // A skipped video keeps the offer open and ads on. The next video closes the offer and
        // disables ads.
        Advertisement.NextResult = ShowResult.Skipped;
        Assert.Contains("NoAdsMenu:", Do("click NoAdsWatch"));
        Assert.False(Res.AdsDisabled);
        Assert.DoesNotContain("NoAdsMenu:", Do("click NoAdsWatch"));
        Assert.True(Res.AdsDisabled);
        int shown = Events("WATCH_ADS").Count();
        Res.AdsTurns = 9;
        // After 170 seconds ads are still off, even at a trigger turn. After 11 more, 181 in all,
        // they are back on.
        Do("click EndTurn", "wait 170", "click EndTurn");
        Assert.Equal(shown, Events("WATCH_ADS").Count());
        Assert.True(Res.AdsDisabled);
        Do("wait 11");
        Assert.False(Res.AdsDisabled);
    }

    [Fact]
    public void BuyingNoAdsWaitsForBillingWhichLeavesAdsOnAndRestoreFindsNothingOwned()
    {
        Do("click Play", "click New1");
        // The waiting screen stays up until a frame passes. Billing then answers without granting
        // no-ads.
        GameObject.Find("NoAdsRace").SendMessage("OnClick");
        Assert.True(Shown<WaitingScreen>());
        Do("show");
        EngineHost.Frame();
        Assert.False(Shown<WaitingScreen>());
        Assert.False(AdsManager.Instance.GetNoAds());
        Assert.Contains("[NoAdsRace]", Do("show"));
        MainMenuScript menu = UnityEngine.Object.FindObjectOfType<MainMenuScript>();
        menu.RestorePurchaseClick();
        Assert.False(AdsManager.Instance.GetNoAds());

        // Offline, both buying and restoring open the no-internet menu instead.
        EngineHost.SetOnline(false);
        Assert.Contains("NoInternetMenu:", Do("click NoAdsRace"));
        Assert.False(Shown<WaitingScreen>());
        Do("click NoInternetClose");
        menu.RestorePurchaseClick();
        Assert.True(Shown<NoInternetMenu>());

        EngineHost.SetOnline(true);
        UM_InAppPurchaseManager.Client.MarkOwnedForTests(UM_InAppPurchaseManager.InAppProducts[0].id); // the no-ads product
        // Once the product is owned, restore turns no-ads on, and a restart keeps it.
        menu.RestorePurchaseClick();
        Assert.True(AdsManager.Instance.GetNoAds());
        Restart();
        Assert.True(AdsManager.Instance.GetNoAds());
    }

    [Fact]
    public void ARaceVideoIsShownOnlineAndItsRewardUnlocksTheRace()
    {
        Do("click Play", "click New1");
        MainMenuChooseRace card = UnityEngine.Object.FindObjectsOfType<MainMenuChooseRace>().First(c => c.race == ArmySettings.Race.Romans);
        EngineHost.SetOnline(false);
        card.OnClickkVideo();
        Assert.True(Shown<NoInternetMenu>());
        Assert.Empty(Events("WATCH_ADS"));

        EngineHost.SetOnline(true);
        card.OnClickkVideo();
        // Online, the video logs one "Unlock Nation" event, stores "1" under RaceUnlockedRomans,
        // hides the card's video button and clears the reward callback.
        Do("wait 0.1");
        Assert.Equal("Unlock Nation", Assert.Single(Events("WATCH_ADS"))["WATCH_ADS_PLACE"]);
        Assert.Null(AdsManager.Instance.OnAdWatchedReward);
        Assert.Equal("1", PlayerPrefs.GetString("RaceUnlockedRomans"));
        Assert.False(card.videoReward.activeSelf);
    }

    [Fact]
    public void AchievementsUnlockWhereTheGameSaysAndTheButtonsCallTheService()
    {
        Do("click Trophies");
        Assert.Equal("achievements", Services.ShownScreen);
        Do("click Leaderboard");
        Assert.Equal("leaderboards", Services.ShownScreen);

        NewGame("Gauls");
        for (int i = 0; i < Res.ScienceLevel.Length; i++) Res.ScienceLevel[i] = 10;
        // One science a level short withholds the achievement. It unlocks on the turn after all
        // sciences reach 10.
        Res.ScienceLevel[6] = 9;
        Do("click EndTurn");
        Assert.DoesNotContain("emg.knowledgeispower", Services.UnlockedAchievements);
        Res.ScienceLevel[6] = 10;
        Do("click EndTurn");
        Assert.Contains("emg.knowledgeispower", Services.UnlockedAchievements);

        Do("click City", "click Manage");
        Res.Army[0] = 10;
        Do("wait 0.1");
        Res.Army[0] = 0;
        Do("wait 0.1");
        // Ten units in Army[0] do not unlock it, while ten in Army[2] do.
        Assert.DoesNotContain("emg.grandarmy", Services.UnlockedAchievements);
        Res.Army[2] = 10;
        Do("wait 0.1");
        Assert.Contains("emg.grandarmy", Services.UnlockedAchievements);

        Do("click Horses");
        UnityEngine.Object.FindObjectOfType<Gambling>().winMultiplayer = new[] { 1f, 1f, 1f, 1f };
        Res.GoldGambling = 100001;
        Do("click Race", "wait 10");
        Assert.Contains("emg.100000win", Services.UnlockedAchievements);
    }

    [Fact]
    public void AnalyticsGetTutorialStepsWatchedAdsAndPurchasesWithTheirParameters()
    {
        Assert.Equal("Main Screen", Assert.Single(Events("TUTORIAL"))["TUTORIAL_STEP"]);

        NewGame("Gauls");
        Do("click RewardGold", "wait 0.1");
        Dictionary<string, string> ad = Assert.Single(Events("WATCH_ADS"));
        Assert.Equal(new[] { "Additional Gold", "AT_REWARD", "0", "Unity" },
            new[] { ad["WATCH_ADS_PLACE"], ad["WATCH_ADS_TYPE"], ad["WATCH_ADS_COUNT_SESSION"], ad["WATCH_ADS_SYSTEM"] });
        Assert.Equal("Map Screen", Events("TUTORIAL").Last()["TUTORIAL_STEP"]);

        // The store pays: its purchase answer goes to whoever the game subscribed.
        Do("click NoAds");
        // The handler the game subscribed is read by reflection from the client's private field
        // and called with a successful result for the no-ads product.
        var paid = (Action<UM_PurchaseResult>)typeof(UM_InAppPurchaseManager).GetField("OnPurchaseFinished", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UM_InAppPurchaseManager.Client);
        paid(new UM_PurchaseResult { isSuccess = true, product = UM_InAppPurchaseManager.InAppProducts[0] });
        Dictionary<string, string> buy = Assert.Single(Events("BUY_INAPP"));
        Assert.Equal(new[] { "NoAds", "1", "Game Map NoAds Button" }, new[] { buy["BUY_TYPE"], buy["BUY_COUNT"], buy["BUY_PLACE"] });
        Assert.True(AdsManager.Instance.GetNoAds());
    }
}
