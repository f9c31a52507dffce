/*
 * Switches SocialPlatformCenter to Dreamlo. It registers a show-by-id action that opens the
 * Dreamlo leaderboard panel, then makes DreamloSocialPlatform the active Social platform.
 * DreamloSocialPlatform.Instance must already exist.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class SocialPlatformDreamloExtension {
	public static void ActivateDreamlo(this SocialPlatformCenter center) {
		center.SetShowLeaderboardWithIdAction (ShowLeaderBoard);
		DreamloSocialPlatform.Instance.Activate ();
	}

	private static void ShowLeaderBoard(string leaderboardID) {
		DreamloSocialPlatform.Instance.ShowLeaderboardUI (leaderboardID);
	}
}
