/*
 * Switches SocialPlatformCenter to Google Play Games. It initializes the platform with a default
 * client configuration and debug logging on, registers a show-by-id action that opens its
 * leaderboard UI, and makes it Social.Active.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public static class SocialPlatformGamePlayExtension {
	public static void ActivateGoogleGamePlay(this SocialPlatformCenter center) {
		var config = (new PlayGamesClientConfiguration.Builder ()).Build();
		// InitializeInstance runs before Activate, so the platform already has its configuration
		// when it becomes active.
		GooglePlayGames.PlayGamesPlatform.InitializeInstance (config);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

		center.SetShowLeaderboardWithIdAction (ShowLeaderBoard);
		GooglePlayGames.PlayGamesPlatform.Activate ();
    }

	private static void ShowLeaderBoard(string leaderBoardId) {
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI (leaderBoardId);
	}
}
