/*
 * Static front for whichever Unity social platform is active. Init creates one persistent host
 * object. SignIn authenticates Social.localUser and records the result in IsAuthenticated. The
 * other Show methods go straight to Social.Active. Showing one leaderboard by id uses an action
 * that a platform extension registers through SetShowLeaderboardWithIdAction. Cached rankings live
 * in PlayerPrefs under per-player keys.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public class SocialPlatformCenter : MonoBehaviour {
    public static bool IsAuthenticated { get; private set; }
    public static SocialPlatformCenter Instance { get; private set; }
    /// <summary>
    /// Static, so the last registered action applies to every caller. It stays null until a
    /// platform extension sets it.
    /// </summary>
    private static Action<string> showLeaderboardWithIdAction = null;
    public static void Init() {
        // A second Init only logs a message, and the existing instance stays.
        if (SocialPlatformCenter.Instance == null) {
            SocialPlatformCenter.Instance = new GameObject("SocialPlatformCenter", typeof(SocialPlatformCenter)).GetComponent<SocialPlatformCenter>();
            DontDestroyOnLoad(SocialPlatformCenter.Instance.gameObject);
            Debug.Log("SocialPlatformCenter Inited");
        } else {
            Debug.Log("SocialPlatformCenter Was Inited");
        }
    }
    private static bool isStartup = false;
    // Use this for initialization
    void Start() {
        if (isStartup) {
            return;
        }
        isStartup = true;
    }

    public static void SignIn() {
		if (Social.localUser == null) {
			Debug.LogWarning ("No Social Platform Activated");
		} else {
			// The result arrives through the callback, so IsAuthenticated stays false until the
			// callback runs.
			Social.localUser.Authenticate ( (suc) => {
				SocialPlatformCenter.IsAuthenticated = suc;
                if (suc) {
                    Debug.Log("Social Login Success");
                } else {
                    Debug.Log("Social Login Failure");
                }
			} );
		}
    }

    public static void ShowLeaderboard() {
        Social.Active.ShowLeaderboardUI();
    }

    public static void ShowAchievementsUI() {
        Social.Active.ShowAchievementsUI();
    }

    public static void ShowLeaderboard(string leaderBoardId) {
        if (showLeaderboardWithIdAction == null) {
            Debug.Log("Unsupport Show Leaderboard With Id");
        } else {
            showLeaderboardWithIdAction(leaderBoardId);
        }
    }

    public void SetShowLeaderboardWithIdAction(Action<string> action) {
        showLeaderboardWithIdAction = action;
    }


    public static int GetPlayerCachedRanking(string leaderboardId) {
        // Returns 0 when no ranking has been cached for this board. For example, board "main" uses
        // the player setting key built from "Leaderboard_main".
        return PlayerPrefs.GetInt(PlayerSetting.GetPlayerSettingKey("Leaderboard_" + leaderboardId), 0);
    }

    public static void CachePlayerRanking(string leaderboardId, int rank) {
        PlayerPrefs.SetInt(PlayerSetting.GetPlayerSettingKey("Leaderboard_" + leaderboardId), rank);
    }
}
