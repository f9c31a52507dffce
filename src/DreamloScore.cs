/*
 * Wraps one raw dreamloLeaderBoard.Score as a Unity IScore. It carries the board id and a rank
 * fixed at construction, and the date is parsed once in the constructor.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Globalization;

public class DreamloScore : IScore
{
    dreamloLeaderBoard.Score rawScore;
    int drank;

    DateTime dscoreDate;

    string boardId;
    public string valueFormat = "{0}";

    public DreamloScore(string boardId, dreamloLeaderBoard.Score score, int rank)
    {
        rawScore = score;
        drank = rank;
        // The service's dates are read the same on every device culture. DateTime.Parse throws
        // FormatException on an unparseable string.
        dscoreDate = DateTime.Parse(score.dateString, CultureInfo.InvariantCulture);
        this.boardId = boardId;
    }

    public dreamloLeaderBoard.Score RawScore
    {
        get
        {
            return rawScore;
        }
    }

    string IScore.leaderboardID
    {
        get
        {
            return boardId;
        }

        set
        {
        }
    }

    long IScore.value
    {
        get
        {
            return rawScore.score;
        }

        // Only values within int's range survive the cast back into the raw score.
        set
        {
            rawScore.score = (int)value;
        }
    }

    DateTime IScore.date
    {
        get
        {
            return dscoreDate;
        }
    }

    /// <summary>
    /// valueFormat is a composite format string; with "{0} pts" and a score of 120 this yields "120
    /// pts".
    /// </summary>
    string IScore.formattedValue
    {
        get
        {
            return string.Format(valueFormat, rawScore.score);
        }
    }

    string IScore.userID
    {
        get
        {
            return rawScore.playerName;
        }
    }

    /// <summary>
    /// The rank passed in by DreamloLeaderBoard: a 1-based position, or -1 or -2 for a locally
    /// built entry.
    /// </summary>
    int IScore.rank
    {
        get
        {
            return drank;
        }
    }

    void IScore.ReportScore(Action<bool> callback)
    {
        Debug.LogWarning("Should Call DreamloSocialPlatform.ReportScore");
    }
}
