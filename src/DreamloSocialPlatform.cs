/*
 * Implements Unity's ISocialPlatform on top of the dreamloLeaderBoard components on the same
 * GameObject, kept as one persistent instance. Start maps each board by its public code. It also
 * reads the stored player id, in the form platform_deviceId, or creates one together with a
 * generated name. LoadScores starts a board download and a coroutine that polls for up to five
 * seconds, then wraps the rows as DreamloScore with 1-based ranks. ReportScore submits under the
 * player id. ShowLeaderboardUI instantiates a panel prefab from Resources and feeds it entries
 * built from the loaded scores. Achievement, friend and user-lookup calls throw
 * NotSupportedException.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class DreamloSocialPlatform : MonoBehaviour, ISocialPlatform {

	private DreamloUser dreamloUser;

	/// <summary>
	/// ParsePlatform maps id prefixes onto these values, and unknown prefixes give Default.
	/// </summary>
	public enum SubPlatform : int {
		Default = 0,
		Dreamlo,
		GameCenter,
		GamePlay,
		GameTapTap,
	}

	[System.Serializable]
	public class SubPlatformImageEntry {
		public SubPlatform platform;
		public Texture2D image;
	}

	/// <summary>
	/// Searched by GetPlatformEntry. A Default entry serves as the fallback image for platforms
	/// that have no entry of their own.
	/// </summary>
	public SubPlatformImageEntry[] subPlatformImageEntries;

	private Dictionary<string,dreamloLeaderBoard> leaderboards;
	/// <summary>
	/// Keyed by public code, this is true while a download is in flight. It blocks a second
	/// LoadScores on the same board until the polling coroutine ends.
	/// </summary>
	private Dictionary<string,bool> leaderboardLoading;

	private string LeaderboardPrefabResPath = "CustomLeaderboardCanvas";

	public static DreamloSocialPlatform Instance {
		get;
		private set;
	}

	/// <summary>
	/// Stored in player settings as "platform_deviceId". The text before the first underscore names
	/// the platform.
	/// </summary>
	public static string playerId {
		get {
			return PlayerSettingRW.GetPlayerString("DreamloPlayerId");
		}
		private set {
			PlayerSettingRW.SetPlayerValue("DreamloPlayerId", value);
		}
	}

	public static string playerName {
		get {
			return PlayerSettingRW.GetPlayerString("DreamloPlayerName");
		}
		private set {
			PlayerSettingRW.SetPlayerValue ("DreamloPlayerName", value);
		}
	}

	/// <summary>
	/// The name sent with scores: the active social platform's user name when it is authenticated,
	/// otherwise the stored Dreamlo name.
	/// </summary>
	public static string preferActiveSocialPlayerName {
		get {
			if (Social.Active != null && Social.Active.localUser.authenticated) {
				return Social.Active.localUser.userName;
			} else {
				return playerName;
			}
		}
	}

	/// <summary>
	/// Maps an id prefix to a SubPlatform. "TapTap" maps to GameTapTap, and any other unlisted
	/// text, including empty, gives Default.
	/// </summary>
	public static SubPlatform ParsePlatform(string name) {
		switch (name) {
		case "GameCenter":
			return SubPlatform.GameCenter;
		case "GamePlay":
			return SubPlatform.GamePlay;
		case "Dreamlo":
			return SubPlatform.Dreamlo;
		case "TapTap":
			return SubPlatform.GameTapTap;
		default:
			return SubPlatform.Default;
		}
	}

	/// <summary>
	/// Returns the first entry for the platform, otherwise the first Default entry in the array,
	/// otherwise null.
	/// </summary>
	public SubPlatformImageEntry GetPlatformEntry(SubPlatform platform) {
		SubPlatformImageEntry defaultEntry = null;
		foreach (var entry in subPlatformImageEntries) {
			if (defaultEntry == null && entry.platform == SubPlatform.Default) {
				defaultEntry = entry;
			}
			if (entry.platform == platform) {
				return entry;
			}
		}
		return defaultEntry;
	}

	public ILocalUser localUser {
		get {
			return this.dreamloUser;
		}
	}

	/// <summary>
	/// Keeps the first instance across scene loads and destroys later copies.
	/// </summary>
	private void Awake() {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		leaderboards = new Dictionary<string, dreamloLeaderBoard> ();
		leaderboardLoading = new Dictionary<string,bool> ();
		foreach (var board in GetComponents<dreamloLeaderBoard>()) {
			// Dictionary.Add throws if two boards share a public code.
			leaderboards.Add (board.publicCode, board);
			leaderboardLoading.Add (board.publicCode, false);
		}

		// With a stored id, the platform is the id's prefix. With no id, the block below replaces
		// "Dreamlo" with "TapTap" before the id is built.
		var platform = string.IsNullOrEmpty(playerId) ? "Dreamlo" : playerId.Split('_')[0];
		if (string.IsNullOrEmpty(playerId)) {
			platform = "TapTap";
			// Example: the device id "abc" gives "TapTap_abc". The generated name is "Player"
			// followed by the current Unix seconds.
			playerId = string.Format("{0}_{1}", platform, SystemInfo.deviceUniqueIdentifier);
			playerName = string.Format("Player{0}", (long)DateTimeUtil.UnixTimeSeconds);
			Debug.Log ("Dreamlo Player Name:"+playerName);
		}
		dreamloUser = new DreamloUser ();
		dreamloUser.playerId = playerId;
		dreamloUser.playerName = playerName;
		// The platform image comes from the stored id's prefix, as for the board's rows; this needs
		// a matching or Default image entry, else GetPlatformEntry returns null.
		dreamloUser.image = GetPlatformEntry (ParsePlatform (platform)).image;
	}

	public void Activate() {
		// Makes this Social.Active, so calls through Social are routed here.
		Social.Active = this;
	}

	/// <summary>
	/// Authentication has no server step, and both overloads report success at once.
	/// </summary>
	public void Authenticate(ILocalUser user, Action<bool> callback) {
		if (callback != null) {
			callback (true);
		}
	}
	public void Authenticate(ILocalUser user, Action<bool, string> callback) {
		if (callback != null) {
			callback (true, string.Empty);
		}
	}

	public IAchievement CreateAchievement() {
		throw new NotSupportedException ();
	}

	public ILeaderboard CreateLeaderboard() {
		return new DreamloLeaderBoard ();
	}

	/// <summary>
	/// A board that is not known counts as not loading.
	/// </summary>
	public bool GetLoading(ILeaderboard board) {
		if (leaderboardLoading.ContainsKey (board.id)) {
			return leaderboardLoading [board.id];
		} else {
			return false;
		}
	}

	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
		throw new NotSupportedException ();
	}

	public void LoadAchievements(Action<IAchievement[]> callback) {
		throw new NotSupportedException ();
	}

	public void LoadFriends(ILocalUser user, Action<bool> callback) {
		throw new NotSupportedException ();
	}

	public void LoadScores(string leaderboardID, Action<IScore[]> callback) {
		if (string.IsNullOrEmpty (leaderboardID)) {
			callback (null);
			return;
		}
		// The dictionary indexer throws KeyNotFoundException for an unknown id rather than
		// returning null.
		var dlboard = leaderboards [leaderboardID];
		// A board that is already loading gets a null callback instead of a second request.
		if (dlboard != null && leaderboardLoading [leaderboardID] == false) {
			leaderboardLoading [leaderboardID] = true;
			dlboard.LoadScores ();
			StartCoroutine (CheckLoadingScores (dlboard, callback));
		} else {
			if (callback != null) {
				callback (null);
			}
		}
	}

	private IEnumerator CheckLoadingScores(dreamloLeaderBoard board, Action<IScore[]> callback) {

		// Polls each frame until the board has string rows or about five seconds of frame time
		// have passed. After a timeout it still tries ToScoreArray.
		float timeout = 5f;
		while (board.ToStringArray () == null) {
			if (timeout <= 0f) {
				break;
			}
			timeout -= Time.deltaTime;
			yield return null;
		}
		// The flag is cleared before the callback runs, so the callback can start a new load.
		leaderboardLoading [board.publicCode] = false;
		if (callback != null) {
			var rawScores = board.ToScoreArray();
			if (rawScores != null) {
				IScore[] scores = new IScore[rawScores.Length];
				try {
					for (int i = 0; i < scores.Length; ++i) {
						// Ranks are 1-based by array position, so the row at index 0 is rank 1.
						// Any exception while wrapping the rows turns the whole result into null,
						// which is reported as failure.
						scores [i] = new DreamloScore (board.publicCode, rawScores [i], i + 1);
					}
				} catch (Exception) {
					scores = null;
				}
				callback (scores);
			} else {
				callback (null);
			}

		}

	}

	public void LoadScores(ILeaderboard board, Action<bool> callback) {
		// Adapts the id overload: the callback gets true when scores arrived and false when they
		// are null.
		LoadScores(board.id, (scores) => {
			if (callback != null) {
				callback(scores != null);
			}
		});
	}
	public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
		throw new NotSupportedException ();
	}

	public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
		throw new NotSupportedException ();
	}

	public void ReportScore(Int64 score, string board, Action<bool> callback) {
		var dlboard = leaderboards [board];
		bool suc = false;
		if (dlboard != null) {
			// Rows read back in ShowCustomLeaderboard treat a row's playerName as this id and its
			// shortText as the display name. The (int) cast keeps only the low 32 bits of larger
			// scores.
			dlboard.AddScore (playerId, (int)score, 0, preferActiveSocialPlayerName);
			suc = true;
		}
		if (callback != null) {
			callback (suc);
		}
	}

	public void ShowAchievementsUI() {
		throw new NotSupportedException ();
	}

	public void ShowLeaderboardUI() {
		if (leaderboards.Count > 0) {
			// Shows just one board: the first one the dictionary enumerates.
			foreach (var item in leaderboards) {
				ShowLeaderboardUI (item.Key);
				break;
			}
		}
	}

	public void ShowLeaderboardUI(string board) {
		var dlboard = leaderboards [board];
		ShowCustomLeaderboard (dlboard);
	}

	void ShowCustomLeaderboard (dreamloLeaderBoard dlboard) {
		if (dlboard == null) {
			return;
		}
		var prefab = Resources.Load<GameObject> (LeaderboardPrefabResPath);
		var leaderboardPanel = GameObject.Instantiate (prefab).GetComponentInChildren<CustomLeaderboardPanel>();
		// A new name that is not empty is saved to settings and to the local user. Empty names are
		// ignored.
		leaderboardPanel.editPlayerNamePanel.onPlayerNameChanged = (newName) => {
			if (string.IsNullOrEmpty(newName) == false) {
				playerName = newName;
				this.dreamloUser.playerName = newName;
			}
		};
		leaderboardPanel.loadEntriesAction = (callback) => {
			var publicCode = dlboard.publicCode;
			this.LoadScores(publicCode, (loadedScores) => {
				var entries = new System.Collections.Generic.List<CustomLeaderboardPanel.RankEntry>();
				CustomLeaderboardPanel.RankEntry selfEntry = null;
				// loadedScores is null on failure or timeout: the panel is told the load failed.
				if (loadedScores == null) {
					callback(false, null, null);
					return;
				}
				for (int i = 0; i < loadedScores.Length; ++i) {
					var loadedScore = (DreamloScore)loadedScores[i];
					// A row's playerName is a stored id, so its prefix before "_" picks the
					// platform image.
					var platformId = loadedScore.RawScore.playerName.Split('_')[0];
					var platformEntry = GetPlatformEntry(ParsePlatform(platformId));
					// The player's own row shows the locally stored name instead of the name saved
					// on the board.
					var isSelfRecord = loadedScore.RawScore.playerName == playerId;
					var playerEntry = new CustomLeaderboardPanel.RankEntry {
						player = new DreamloUser { 
							playerId = loadedScore.RawScore.playerName, 
							playerName = isSelfRecord ? playerName : loadedScore.RawScore.shortText, 
							image = platformEntry.image
						},
						playerScore = loadedScore,
						isSelfRecord = isSelfRecord
					};
					if (isSelfRecord) {
						selfEntry = playerEntry;
					}
					entries.Add(playerEntry);
				}
				callback(true, entries.ToArray(), selfEntry);
			});
		};
		// The panel gets a DreamloLeaderBoard built from this board, plus the local user, and then
		// loading starts.
		leaderboardPanel.SetLeaderboard (new DreamloLeaderBoard (dlboard), this.localUser);
		leaderboardPanel.StartLoadRanking ();
	}
}
