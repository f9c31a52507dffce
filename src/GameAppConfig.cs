/// <summary>
/// The game's fixed settings: leaderboard ids and the rate and share texts.
/// </summary>
public class GameAppConfig
{
    /// <summary>
    /// Public codes of the dreamlo boards on the DreamloSocialPlatform prefab.
    /// </summary>
    public const string DreamloLeaderboardIdTopScore = "snake-top-score";
    public const string DreamloLeaderboardIdCombo = "snake-combo";

    /// <summary>
    /// The active platform's own board; with dreamlo active it names the same top score board.
    /// </summary>
    public const string LeaderboardIdTopScore = DreamloLeaderboardIdTopScore;

    public const string RateAlertMessage = "Enjoying the game? Please take a moment to rate it. Thanks for your support!";

    public const string shareText = "Steer the snake through the pipe and smash the blocks! Come and play with me.";

    public static string GetShareScoreText(int score)
    {
        return string.Format("I scored {0} steering the snake through the pipe! Can you beat me?", score);
    }
}
