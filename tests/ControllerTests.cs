using System.Collections.Generic;
using DraraTra;
using DraraTraExample;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules of the controllers that the game flows rest on, through the services stand-in.</summary>
public class ControllerTests : EngineTest {
    /// <summary>
    /// Going offline for one frame and back, then running 0.1 s, makes the controllers see a
    /// reconnect. That reconnect is when the connect test expects online values to be pulled down.
    /// </summary>
    private static void Reconnect() {
        Application.internetReachability = NetworkReachability.NotReachable;
        EngineLoop.Frame();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        EngineLoop.Run(0.1f);
    }

    [Fact]
    public void PurchaseOfAnOwnedProductSetsTheFlagAndBillingConnectAlignsToTheStore() {
        StartToMenu();
        Services.MarkOwnedByTest(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS);
        Program.Click("RemoveAds");
        EngineLoop.Run(0.5f);
        Assert.True(Data.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS));
        Assert.Empty(Services.banners);

        // Owned locally but not in the store: the store wins when billing connects.
        EngineLoop.Reset();
        StartToMenu(User + "remove_ads_00\tTrue\n");
        Assert.False(Data.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS));
    }

    [Fact]
    public void LoginNeedsInternetAndAFirstTryOrAnEarlierLogin() {
        // With no internet there is no connection at all. With internet, a login that was tried
        // but never succeeded stays disconnected, while one that succeeded before connects again.
        Application.internetReachability = NetworkReachability.NotReachable;
        StartToMenu();
        Assert.Equal(RR_ConnectionState.DISCONNECTED, Services.RR_GameService_GetConnectionState());

        EngineLoop.Reset();
        StartToMenu(User + "first_login_tried\tTrue\nlogged_before_this_session\tFalse\n");
        Assert.Equal(RR_ConnectionState.DISCONNECTED, Services.RR_GameService_GetConnectionState());
        Assert.Equal(SocialStatus.Disconnected, UI.gameSocialStatus);

        EngineLoop.Reset();
        StartToMenu(User + "first_login_tried\tTrue\nlogged_before_this_session\tTrue\n");
        Assert.Equal(RR_ConnectionState.CONNECTED, Services.RR_GameService_GetConnectionState());
        Assert.Equal(SocialStatus.Connected, UI.gameSocialStatus);
    }

    [Fact]
    public void ConnectPullsTheOnlineBestScoreAndAchievementProgressDown() {
        StartToMenu(User + "bestScore\t30\ntotalPlays\t1\n");
        string leaderboard = Services.RR_GameService_GetDefaultLeaderboardId();
        Services.RR_GameService_SubmitScore(leaderboard, 50);
        // 60% of the five-plays achievement stands for 3 plays, above the local 1, and the online
        // 50 beats the local best of 30.
        Services.RR_GameService_IncrementAchievement(ExampleData.ACHIEVEMENT_PLAYS_5, 60f);
        Reconnect();
        Assert.Equal(50, Data.GetValue<int>(RRDataKeys.NAME_BEST_SCORE));
        Assert.Equal(3, Data.GetValue<int>(RRDataKeys.NAME_TOTAL_PLAYS));

        // A lower online score never lowers the local one.
        Data.SetValue(RRDataKeys.NAME_BEST_SCORE, 70);
        Reconnect();
        Assert.Equal(70, Data.GetValue<int>(RRDataKeys.NAME_BEST_SCORE));
    }

    [Fact]
    public void BestScoreIsSubmittedOnlyWhenHigherThanOnline() {
        StartToMenu();
        string leaderboard = Services.RR_GameService_GetDefaultLeaderboardId();
        Services.RR_GameService_SubmitScore(leaderboard, 50);
        Data.SetValue(RRDataKeys.NAME_BEST_SCORE, 40);
        // 40 is below the online 50, so nothing is submitted. 60 is above it and becomes the
        // online score.
        Assert.DoesNotContain("submitted", Output(() => SocialController.Instance.OnBestScoreUpdate()));
        Data.SetValue(RRDataKeys.NAME_BEST_SCORE, 60);
        SocialController.Instance.OnBestScoreUpdate();
        Assert.Equal(60, Services.RR_GameService_GetCurrentPlayerScore(leaderboard));
    }

    [Fact]
    public void AnIncrementalAchievementIsDoneLocallyAtOneHundredPercentOnly() {
        // Each finished game adds one play. Going from 3 to 4 plays gives 80% of five, which does
        // not yet set the local flag. The fifth play gives 100%, which sets the flag and sends the
        // unlocked event.
        StartToMenu(User + "totalPlays\t3\n");
        Play(0.2f);
        Program.Die();
        Program.Click("NoThanks");
        Assert.Equal(80f, Services.RR_GameService_GetAchievementProgress(ExampleData.ACHIEVEMENT_PLAYS_5));
        Assert.False(Data.GetValue<bool>(ExampleData.ACHIEVEMENT_PLAYS_5));
        Play(0.2f);
        Program.Die();
        Program.Click("NoThanks");
        Assert.Equal(100f, Services.RR_GameService_GetAchievementProgress(ExampleData.ACHIEVEMENT_PLAYS_5));
        Assert.True(Data.GetValue<bool>(ExampleData.ACHIEVEMENT_PLAYS_5));
        Assert.Contains("event game_stats/achievements_unlocked/plays_5 0", Services.analyticsHits);
    }

    [Fact]
    public void InterstitialWaitsForTheSecondsAsWellAsThePlays() {
        StartToMenu();
        Assert.DoesNotContain("interstitial", Output(() => {
            for (int i = 0; i < 3; i++) {
                Play(1f);
                Program.Die();
                Program.Click("NoThanks");
            }
        }));
        // Three games of about 1 s show no interstitial. After 15 s more, the next game does, so
        // both the play count and the elapsed time must be reached.
        EngineLoop.Run(15f);
        Assert.Contains("interstitial shown and closed", Output(() => Play(0.1f)));
    }

    [Fact]
    public void RewardedVideoResults() {
        // Failed and skipped videos end the game.
        foreach (ShowResult result in new[] { ShowResult.Failed, ShowResult.Skipped }) {
            EngineLoop.Reset();
            StartToMenu();
            // A failed or a skipped video goes to the final recap and sends its own analytics
            // event.
            Advertisement.showResult = result;
            Play(0.5f);
            Program.Die();
            Program.Click("Continue");
            Assert.Equal(GameState.RecapFinal, UI.uiGameState);
            Assert.Contains(result == ShowResult.Failed ? "event ads/ads_video/ads_video_fail_generic" : "event ads/ads_video/ads_video_skip", Services.analyticsHits);
        }

        // A video never ready times out; without internet nothing is tried: both let the player go on.
        foreach (bool online in new[] { true, false }) {
            EngineLoop.Reset();
            StartToMenu();
            Play(0.5f);
            Program.Die();
            // The advert never initializes. Online, the wait gives up within 1.7 s; offline, it
            // gives up at once. Either way the result is stored as Finished and the countdown to
            // go on appears.
            Advertisement.isInitialized = false;
            Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            EngineLoop.Frame();
            Program.Click("Continue");
            EngineLoop.Run(online ? 1.7f : 0.1f);
            Assert.Equal("Finished", Data.GetValue<string>(RRDataKeys.NAME_REWARDED_VIDEO_RESULT));
            Assert.NotNull(Shown("Countdown"));
            Assert.Contains(online ? "event ads/ads_video/ads_video_fail_timeout" : "event ads/ads_video/ads_video_fail_no_internet", Services.analyticsHits);
        }
    }

    [Fact]
    public void AnalyticsEventHitsAndUnlockedAchievements() {
        StartToMenu(User + "totalGameTime\t42.9\n");
        Services.analyticsHits.Clear();
        // A value of -1 leaves the value off the hit.
        AnalyticsController.Instance.OnSendEventHit("c", "a", "with", 5);
        AnalyticsController.Instance.OnSendEventHit("c", "a", "without", -1);
        // Only achievements that are done get reported: incremental ones at 100%, others when
        // unlocked. Ids are lowercased, with dots and spaces turned into underscores. The value is
        // the total game time cut down to a whole number, so 42.9 becomes 42.
        AnalyticsController.Instance.OnAchievementsUnlocked(new List<RR_Achievement> {
            new RR_Achievement { Id = "Half Way", Incremental = true, Percentage = 50f },
            new RR_Achievement { Id = "All.Done", Incremental = true, Percentage = 100f },
            new RR_Achievement { Id = "Locked", Unlocked = false },
            new RR_Achievement { Id = "First Win", Unlocked = true }
        });
        Assert.Equal(new[] {
            "event c/a/with 5", "event c/a/without",
            "event game_stats/achievements_unlocked/all_done 42", "event game_stats/achievements_unlocked/first_win 42"
        }, Services.analyticsHits);
    }
}
