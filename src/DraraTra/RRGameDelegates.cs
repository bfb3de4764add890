/*
 * Declares the enums and delegate types shared across game, social, ads and data callbacks. Each
 * delegate carries at most two arguments: a status, id, score, data object, achievement list or
 * yes/no result. No logic runs here. The enum values only fix the names and orderings that these
 * callbacks pass around.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DraraTra
{
    /// <summary>
    /// Connecting is the first member, so an unassigned SocialStatus reads as Connecting.
    /// </summary>
    public enum SocialStatus
    {
        Connecting,
        Connected,
        Disconnected
    }

    /// <summary>
    /// An unassigned RRAdsShowResult defaults to Refused, its first member.
    /// </summary>
    public enum RRAdsShowResult
    {
        Refused,
        Failed,
        Skipped,
        Finished
    }

    public enum GameState
    {
        Splashscreen,
        Menu,
        Play,
        Paused,
        RecapFirst,
        RecapFinal,
        SameState,
    }

    /// <summary>
    /// UNDEFINED comes first, so a default RR_ConnectionState (value 0) is not one of the three
    /// real connection states.
    /// </summary>
    public enum RR_ConnectionState
    {
        UNDEFINED,
        CONNECTING,
        CONNECTED,
        DISCONNECTED
    }

    public delegate void GameSocialStatus(SocialStatus socialStatus);
    public delegate void GameNotification();
    public delegate void AnalyticsScreen(string screenHit);
    public delegate void GameAchievementIncrement(string achievmentId, float percentage);
    public delegate void GameInAppPurchase(string purchaseItemId);
    public delegate void GameStateAction(RRStateAction action);
    public delegate void GameGetOnlineBestScore(int value);
    public delegate void GameUserIdInit(string userId);
    public delegate void GameDataInit(RRData gameData);
    public delegate void GameAchievementsContainer(List<RR_Achievement> _achievementList);
    public delegate void GameAdsCheckpointResult(RRAdsShowResult adsResult);
    public delegate void GameCheckpointProposalInput(bool result);

}
