/*
 * Drives the example game from its splash scene onward. Each test starts it from a temporary save
 * file, then advances the engine loop by simulated seconds or single frames between clicks, deaths
 * and network changes. The results are read from the UI controller's game state, from texts and
 * images found by object name, from the shared save data and from the tab-separated lines of the
 * save file. They are also read from what the online services object records: banners, scores and
 * analytics hits. Some checks capture console output instead.
 */
using System.IO;
using DraraTra;
using DraraTraExample;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The game flows, through the example's scenes as its program runs them.</summary>
public class GameFlowTests : EngineTest {
    /// <summary>
    /// Reads the running score from the shared data. Tests compare it across pauses and deaths
    /// rather than to fixed numbers, because it grows with game time.
    /// </summary>
    private static int Score() {
        return Data.GetValue<int>(RRDataKeys.NAME_ACTUAL_SCORE);
    }

    /// <summary>A game ended without continuing: death, the offer refused, the final recap.</summary>
    private static void EndGame() {
        // Dying once and then declining the continue offer takes the game past the first recap to
        // the final one, as the callers assert with RecapFinal.
        Program.Die();
        Program.Click("NoThanks");
    }

    [Fact]
    public void SplashFadesTheLogoInLoadsMainSceneAndShowsTheMenuAfterTheLogoFadesOut() {
        StartExample(User);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        // The splash timeline is checked in steps. After 1 s the logo alpha is mid-fade. At 1.6 s
        // the alpha is 1 and MainScene is active, but no best score is shown yet. Only after 2.5 s
        // more does the menu show, while the loader and the logo are gone.
        EngineLoop.Run(1f);
        float fadingIn = Live("Logo").GetComponent<Image>().color.a;
        Assert.InRange(fadingIn, 0.1f, 0.9f);
        EngineLoop.Run(0.6f);
        Assert.Equal(1f, Live("Logo").GetComponent<Image>().color.a);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Null(Shown("BestScore"));
        EngineLoop.Run(2.5f);
        Assert.Equal("0", Shown("BestScore"));
        Assert.Null(Object.FindObjectOfType<RRSceneLoader>());
        Assert.Null(Live("Logo"));
    }

    [Fact]
    public void WithoutALogoTheLoaderStillShowsTheMenu() {
        StartExample(User);
        // Clearing the loader's alpha tween takes the path with no logo fade. The menu must still
        // show within 1 s, and the loader must still remove itself.
        Object.FindObjectOfType<RRSceneLoader>().tweenAlpha = null;
        EngineLoop.Run(1f);
        Assert.Equal("0", Shown("BestScore"));
        Assert.Null(Object.FindObjectOfType<RRSceneLoader>());
    }

    [Fact]
    public void StartUpHandsTheStoredDataOnAndAppliesTheSettings() {
        // Each save line is a key, a tab and a value. This content must give best score 7, music
        // volume 0, sound volume 1 and the matching sprites, with the menu state reached.
        StartToMenu(User + "bestScore\t7\nmusicEnabled\tFalse\nsoundEnabled\tTrue\n");
        Assert.Equal(GameState.Menu, UI.uiGameState);
        Assert.Equal("7", Shown("BestScore"));
        Assert.Equal(0f, AudioLogic.Instance.MusicVolume);
        Assert.Equal(1f, AudioLogic.Instance.SoundVolume);
        Assert.Equal("music_off", Live("Music").GetComponent<Image>().sprite.name);
        Assert.Equal("sound_on", Live("Sound").GetComponent<Image>().sprite.name);
        // Social, ads and analytics ran on the same data.
        Assert.Equal(RR_ConnectionState.CONNECTED, Services.RR_GameService_GetConnectionState());
        // The banner entry at key 1 is what later tests expect to be cleared by remove-ads and to
        // appear once ads start on reconnect.
        Assert.True(Services.banners[1]);
        Assert.Contains("screen Menu", Services.analyticsHits);
    }

    [Fact]
    public void PlayPauseResumeAndMainMenu() {
        StartToMenu();
        Play(1f);
        Assert.Equal(GameState.Play, UI.uiGameState);
        Program.Click("Pause");
        // The score is taken right after the pause click. It must not change over a second at time
        // scale 0, but it must have grown a second after Resume.
        int paused = Score();
        EngineLoop.Run(1f);
        Assert.Equal(GameState.Paused, UI.uiGameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(paused, Score());
        Program.Click("Resume");
        EngineLoop.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Score() > paused);
        Program.Click("Pause");
        Program.Click("Menu");
        Assert.Equal(GameState.Menu, UI.uiGameState);

        // A first death leads to the first recap, and Menu there must also return to the menu
        // state.
        Play(0.5f);
        Program.Die();
        Assert.Equal(GameState.RecapFirst, UI.uiGameState);
        Program.Click("Menu");
        Assert.Equal(GameState.Menu, UI.uiGameState);

        Play(0.5f);
        EndGame();
        Assert.Equal(GameState.RecapFinal, UI.uiGameState);
        Program.Click("Menu");
        Assert.Equal(GameState.Menu, UI.uiGameState);
        Assert.NotNull(Shown("BestScore"));
    }

    [Fact]
    public void FirstDeathOffersAVideoThenACountdownThenPlayAgain() {
        StartToMenu();
        Play(1f);
        Program.Die();
        Assert.Equal(GameState.RecapFirst, UI.uiGameState);
        Assert.NotNull(Shown("Offer"));
        int atDeath = Score();
        Program.Click("Continue");
        // Continue plays a rewarded video whose result must read Finished before the countdown
        // shows 3. At 1.5 s it reads 1, and by 3 s the countdown is hidden and play has resumed.
        Assert.Equal("Finished", Data.GetValue<string>(RRDataKeys.NAME_REWARDED_VIDEO_RESULT));
        Assert.Null(Shown("Offer"));
        Assert.Equal("3", Shown("Countdown"));
        EngineLoop.Run(1.5f);
        Assert.Equal("1", Shown("Countdown"));
        EngineLoop.Run(1.5f);
        Assert.Null(Shown("Countdown"));
        Assert.Equal(GameState.Play, UI.uiGameState);
        EngineLoop.Run(1f);
        Assert.True(Score() > atDeath);
        // The second death ends the game.
        Program.Die();
        Assert.Equal(GameState.RecapFinal, UI.uiGameState);

        Play(0.5f);
        EndGame();
        Assert.Equal(GameState.RecapFinal, UI.uiGameState);
        // Declining the offer in the next game overwrites the same data key with Refused.
        Assert.Equal("Refused", Data.GetValue<string>(RRDataKeys.NAME_REWARDED_VIDEO_RESULT));
    }

    [Fact]
    public void EndOfGameShowsSavesAndSubmitsTheScores() {
        // The game starts from best 5 and total 100, so after one game the total must be 100 plus
        // the score. For example, a score of 12 saves 112, and the best becomes 12.
        string saveFile = StartToMenu(User + "bestScore\t5\ntotalCumulativeScore\t100\n");
        Play(2f);
        string score = Shown("Score");
        EndGame();
        Assert.Equal(score, Shown("FinalScore"));
        Assert.Equal(score, Shown("RecapBestScore"));
        string saved = File.ReadAllText(saveFile);
        Assert.Contains("bestScore\t" + score + "\n", saved);
        Assert.Contains("totalCumulativeScore\t" + (100 + int.Parse(score)) + "\n", saved);
        // The score shown is parsed as long to compare it with the leaderboard entry of the
        // current player.
        Assert.Equal(long.Parse(score), Services.RR_GameService_GetCurrentPlayerScore(Services.RR_GameService_GetDefaultLeaderboardId()));
        // score_10 is unlocked at a best score of 10; plays_5 is at 1 play of 5.
        Assert.Contains("score_10\tTrue\n", saved);
        Assert.Equal(100f, Services.RR_GameService_GetAchievementProgress(ExampleData.ACHIEVEMENT_SCORE_10));
        // Progress is a percentage, so one play of five is 1 / 5 × 100 = 20.
        Assert.Equal(20f, Services.RR_GameService_GetAchievementProgress(ExampleData.ACHIEVEMENT_PLAYS_5));

        // A lower score keeps the best one.
        Play(0.5f);
        // A half-second game scores less than the two-second one, so both the recap and the saved
        // bestScore line keep the earlier score.
        EndGame();
        Assert.Equal(score, Shown("RecapBestScore"));
        Assert.Contains("bestScore\t" + score + "\n", File.ReadAllText(saveFile));
    }

    [Fact]
    public void MusicSoundAndBothToggles() {
        string saveFile = StartToMenu();
        // Each toggle click writes its flag to the save file at once, sets the matching volume to
        // 0 and swaps the sprite.
        Program.Click("Music");
        Assert.Contains("musicEnabled\tFalse\n", File.ReadAllText(saveFile));
        Assert.Equal(0f, AudioLogic.Instance.MusicVolume);
        Assert.Equal("music_off", Live("Music").GetComponent<Image>().sprite.name);
        Program.Click("Sound");
        Assert.Contains("soundEnabled\tFalse\n", File.ReadAllText(saveFile));
        Assert.Equal(0f, AudioLogic.Instance.SoundVolume);
        Assert.Equal("sound_off", Live("Sound").GetComponent<Image>().sprite.name);
        // Both follow the music: off, so both turn on.
        Program.Click("MusicSound");
        Assert.Equal(1f, AudioLogic.Instance.MusicVolume);
        Assert.Equal(1f, AudioLogic.Instance.SoundVolume);
        Assert.Equal("music_on", Live("Music").GetComponent<Image>().sprite.name);
        Assert.Equal("sound_on", Live("Sound").GetComponent<Image>().sprite.name);
        Assert.Contains("musicEnabled\tTrue\n", File.ReadAllText(saveFile));
    }

    [Fact]
    public void AButtonClickPlaysTheUISound() {
        StartToMenu();
        // Asked by clip name, IsPlaying returns 0 when nothing of that name plays and an id
        // otherwise. Asked by id, it returns false once the short click has ended within 0.3 s.
        Assert.Equal(0, AudioLogic.IsPlaying("click"));
        Program.Click("Music");
        int id = AudioLogic.IsPlaying("click");
        Assert.NotEqual(0, id);
        EngineLoop.Run(0.3f);
        Assert.False(AudioLogic.IsPlaying(id));
    }

    [Fact]
    public void SocialLoginStatusButtonsAndUserChange() {
        string saveFile = StartToMenu(User + "bestScore\t9\n");
        Assert.Equal(RR_ConnectionState.CONNECTED, Services.RR_GameService_GetConnectionState());
        Assert.Equal(1f, Live("Leaderboards").GetComponent<Image>().color.a);
        // The leaderboard and achievement screens are checked through the console text they print
        // within half a second of the click.
        Assert.Contains("leaderboard default_leaderboard", Output(() => { Program.Click("Leaderboards"); EngineLoop.Run(0.5f); }));
        Assert.Contains("achievement plays_5", Output(() => { Program.Click("Achievements"); EngineLoop.Run(0.5f); }));

        // One frame after reachability is lost, the social status is Disconnected. Tagged social
        // buttons are then dimmed to alpha 0.5 and stop taking clicks.
        Application.internetReachability = NetworkReachability.NotReachable;
        EngineLoop.Frame();
        Assert.Equal(SocialStatus.Disconnected, UI.gameSocialStatus);
        Assert.Equal(0.5f, Live("Leaderboards").GetComponent<Image>().color.a);
        Assert.False(Live("Achievements").GetComponent<Button>().interactable);

        // Another player signs in when the network is back: the data starts anew for that player.
        Services.playerId = "other-player";
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        EngineLoop.Run(0.1f);
        Assert.Equal(SocialStatus.Connected, UI.gameSocialStatus);
        Assert.True(Live("Achievements").GetComponent<Button>().interactable);
        // After the new sign-in, the save file holds the new player id and the best score starts
        // again at 0.
        Assert.Contains("userId\tother-player\n", File.ReadAllText(saveFile));
        Assert.Equal(0, Data.GetValue<int>(RRDataKeys.NAME_BEST_SCORE));
    }

    [Fact]
    public void PurchaseLeftUnpaidRestoreAndDeletePurchases() {
        string saveFile = StartToMenu();
        // A purchase that is started but not paid leaves the flag false and the banner shown.
        Program.Click("RemoveAds");
        EngineLoop.Run(0.5f);
        Assert.False(Data.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS));
        Assert.True(Services.banners[1]);

        // Once the product is reported as owned, Restore sets the flag, empties the banners and
        // saves the flag as True.
        Services.MarkOwnedByTest(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS);
        Program.Click("Restore");
        EngineLoop.Run(0.5f);
        Assert.True(Data.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS));
        Assert.Empty(Services.banners);
        Assert.Contains("remove_ads_00\tTrue\n", File.ReadAllText(saveFile));

        // DeletePurchases clears the flag, the ownership and the saved line without any loop time
        // passing.
        Program.Click("DeletePurchases");
        Assert.False(Data.GetValue<bool>(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS));
        Assert.False(Services.RR_InAppPurchase_IsProductPurchased(RRDataKeys.IN_APP_PURCHASE_REMOVE_ADS));
        Assert.Contains("remove_ads_00\tFalse\n", File.ReadAllText(saveFile));
    }

    [Fact]
    public void InterstitialAfterThePlaysAndSecondsAndAdsInitOnReconnect() {
        StartToMenu();
        // Two 8 s games print no interstitial. The third play must show one and close it, leaving
        // Pause usable, and a fourth play right after shows none.
        Assert.DoesNotContain("interstitial", Output(() => { Play(8f); EndGame(); Play(8f); EndGame(); }));
        // The third play, more than 20 s of game time in: an interstitial shows and closes.
        string third = Output(() => { Play(0.1f); });
        Assert.Contains("interstitial shown and closed", third);
        Assert.True(Live("Pause").GetComponent<Button>().interactable);
        EndGame();
        Assert.DoesNotContain("interstitial", Output(() => { Play(0.1f); }));

        // After a reset, starting with no network leaves ads uninitialized with no banner. Both
        // appear one frame after reachability returns.
        EngineLoop.Reset();
        Application.internetReachability = NetworkReachability.NotReachable;
        StartToMenu();
        Assert.False(Services.RR_AD_IsInitialized());
        Assert.Empty(Services.banners);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        EngineLoop.Frame();
        Assert.True(Services.RR_AD_IsInitialized());
        Assert.True(Services.banners[1]);
    }

    [Fact]
    public void AnalyticsScreenAndButtonHits() {
        StartToMenu();
        // The recorded hits are cleared so that only this game's hits are compared. Hits
        // mentioning achievements are filtered out, leaving screens and button events in their
        // order, with the score interval event sent before the final recap screen.
        Services.analyticsHits.Clear();
        Play(0.5f);
        Program.Click("Pause");
        Program.Click("Resume");
        Program.Die();
        Program.Click("NoThanks");
        Assert.Equal(new[] {
            "event ui_action/menu_buttons/menu_play", "screen InGame",
            "event ui_action/ingame_buttons/ingame_pause", "screen Pause",
            "event ui_action/pause_buttons/pause_play",
            "screen Recap_First",
            "event ui_action/recap_first_buttons/recap_first_restart",
            "event game_stats/score_intervals/score_0_9 0", "screen Recap_Final"
        }, Services.analyticsHits.FindAll(hit => !hit.Contains("achievements")));
    }

    [Fact]
    public void ShareTheScoreAndRate() {
        StartToMenu();
        Play(2f);
        string score = Shown("Score");
        EndGame();
        string shared = Output(() => { Program.Click("Share"); EngineLoop.Run(0.5f); });
        // The shared text must embed the score read during play, before EndGame moved to the
        // recap.
        Assert.Contains("share \"Share\": I scored " + score + " points in the DraraTra example! https://play.example.invalid/draratra", shared);
        Program.Click("Menu");
        // Rate is checked from the menu by the URL the application is asked to open.
        Assert.Contains("OpenURL: https://play.example.invalid/draratra", Output(() => { Program.Click("Rate"); EngineLoop.Run(0.5f); }));
    }
}
