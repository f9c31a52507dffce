// Stand-in for Unity's social API (UnityEngine.SocialPlatforms and UnityEngine.Social): the interfaces the
// game's platforms implement; Social.Active stays null until a platform activates itself.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }

    /// <summary>
    /// Empty here; Unity's Range has from and count fields that choose which span of ranks a
    /// leaderboard loads.
    /// </summary>
    public struct Range
    {
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IScore
    {
        void ReportScore(Action<bool> callback);
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
    }

    // Achievements are only named by the platforms' (unsupported) members.
    public interface IAchievement { }
    public interface IAchievementDescription { }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
        void Authenticate(ILocalUser user, Action<bool, string> callback);
        void LoadFriends(ILocalUser user, Action<bool> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        bool GetLoading(ILeaderboard board);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active;
        static Social() { Engine.ResetHook += () => active = null; }

        // A platform that is a destroyed engine object counts as gone.
        public static ISocialPlatform Active
        {
            // With no platform set, this gives null, unlike Unity, whose Social.Active falls back
            // to a default platform for the build target.
            get { return active is Object o && o == null ? null : active; }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active?.localUser; } }
    }
}
