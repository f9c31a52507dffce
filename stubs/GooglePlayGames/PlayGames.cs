// Plain stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): no Play
// Games service here. It activates as Social.Active, never signs in, and logs what is asked of it.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { Authenticate((ok, error) => { if (callback != null) callback(ok); }); }

        public void Authenticate(Action<bool, string> callback)
        {
            Debug.Log("Play Games: sign-in failed, no Play Games service here");
            if (callback != null) callback(false, "Play Games unavailable");
        }

        public void LoadFriends(Action<bool> callback) { if (callback != null) callback(false); }
        public IUserProfile[] friends { get { return new IUserProfile[0]; } }
        public bool authenticated { get { return false; } }
        public bool underage { get { return false; } }
        public string userName { get { return string.Empty; } }
        public string id { get { return string.Empty; } }
        public bool isFriend { get { return false; } }
        public UserState state { get { return UserState.Offline; } }
        public Texture2D image { get { return null; } }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        /// <summary>
        /// The configuration is not kept here, whereas the plugin uses it to set up its client
        /// before Activate.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
            Debug.Log("Play Games: initialized");
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            Debug.Log("Play Games: activated as Social.Active");
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("Play Games: show leaderboard " + leaderboardId); }

        public ILocalUser localUser { get { return user; } }
        public void Authenticate(ILocalUser user, Action<bool> callback) { user.Authenticate(callback); }
        public void Authenticate(ILocalUser user, Action<bool, string> callback) { user.Authenticate(callback); }
        public void LoadFriends(ILocalUser user, Action<bool> callback) { user.LoadFriends(callback); }
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { if (callback != null) callback(new IUserProfile[0]); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Log("report progress " + achievementID, callback); }
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { if (callback != null) callback(new IAchievementDescription[0]); }
        public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
        /// <summary>
        /// CreateAchievement and CreateLeaderboard give null in this stub, whereas the plugin
        /// returns new achievement and leaderboard objects for the caller to fill in.
        /// </summary>
        public IAchievement CreateAchievement() { return null; }
        public void ReportScore(long score, string board, Action<bool> callback) { Log("report score " + score + " to " + board, callback); }
        public void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(new IScore[0]); }
        public void LoadScores(ILeaderboard board, Action<bool> callback) { if (callback != null) callback(false); }
        public ILeaderboard CreateLeaderboard() { return null; }
        public bool GetLoading(ILeaderboard board) { return false; }
        public void ShowAchievementsUI() { Debug.Log("Play Games: show achievements"); }
        public void ShowLeaderboardUI() { Debug.Log("Play Games: show leaderboards"); }

        // Not signed in, so nothing reaches the service.
        static void Log(string what, Action<bool> callback)
        {
            Debug.Log("Play Games: " + what + " failed, not signed in");
            if (callback != null) callback(false);
        }
    }
}
