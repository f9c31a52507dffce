/*
 * Implements Unity's ISocialPlatform by routing score reports and the leaderboard UI through
 * Game4399Bridge and LeaderboardPanel4399, with a fixed local user. Authenticate subscribes to the
 * bridge events and reports success at once. ReportScore stores its callback until the bridge's
 * report reply arrives.
 */
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class Social4399Platform : MonoBehaviour, ISocialPlatform
{
    /// <summary>
    /// The user is static, so every platform object returns the same user.
    /// </summary>
    private static Social4399User local4399User = new Social4399User();

    void Awake()
    {
    }

    public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
    {
        throw new NotImplementedException();
    }

    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadAchievements(Action<IAchievement[]> callback)
    {
        throw new NotImplementedException();
    }

    public IAchievement CreateAchievement()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Holds only one pending callback. A second ReportScore before the reply replaces the first
    /// callback, which then never runs.
    /// </summary>
    private Action<bool> reportScoreCallback;

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        reportScoreCallback = callback;
        // The stored callback fires only if Authenticate has already subscribed to the bridge's
        // report event.
        Game4399Bridge.Report4399Score(true, score);
    }

    public void LoadScores(string leaderboardID, Action<IScore[]> callback)
    {
        throw new NotImplementedException();
    }

    public ILeaderboard CreateLeaderboard()
    {
        throw new NotImplementedException();
    }

    public void ShowAchievementsUI()
    {
        throw new NotImplementedException();
    }

    public void ShowLeaderboardUI()
    {
        LeaderboardPanel4399.ShowLeaderboardPanel();
    }

    public void Authenticate(ILocalUser user, Action<bool> callback)
    {
        // Each call adds the handlers again. After two calls, a reply runs the report handler
        // twice, but the second run finds the callback cleared, so the caller still gets one
        // answer.
        Game4399Bridge.getRankingCallback += Game4399Bridge_getRankingCallback;
        Game4399Bridge.reportScoreCallback += Game4399Bridge_reportScoreCallback;

        if (callback != null)
            callback.Invoke(true);
    }

    private void Game4399Bridge_reportScoreCallback(bool suc, Game4399Bridge.ReportScoreResult result)
    {
        if (reportScoreCallback != null)
        {
            Action<bool> callback = reportScoreCallback;
            // The field is cleared before invoking, so a ReportScore made inside the callback
            // keeps its own new callback.
            reportScoreCallback = null;
            callback(suc);
        }
    }

    private void Game4399Bridge_getRankingCallback(bool suc, Game4399Bridge.GetRankResult result)
    {
    }

    public void Authenticate(ILocalUser user, Action<bool, string> callback)
    {
        Game4399Bridge.getRankingCallback += Game4399Bridge_getRankingCallback;
        Game4399Bridge.reportScoreCallback += Game4399Bridge_reportScoreCallback;

        if (callback != null)
            callback.Invoke(true, "Hello");
    }

    public void LoadFriends(ILocalUser user, Action<bool> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadScores(ILeaderboard board, Action<bool> callback)
    {
        throw new NotImplementedException();
    }

    public bool GetLoading(ILeaderboard board)
    {
        throw new NotImplementedException();
    }

    public ILocalUser localUser
    {
        get
        {
            return local4399User;
        }
    }
}
