/*
 * Adapts a dreamloLeaderBoard component to Unity's ILeaderboard interface. The loading state and
 * LoadScores are forwarded to the DreamloSocialPlatform singleton. Scores are rebuilt from
 * board.ToScoreArray on every read, so each read returns new DreamloScore objects. Most members
 * read board, so it must be set first, either through the constructor or through id.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Globalization;

public class DreamloLeaderBoard : ILeaderboard
{
    dreamloLeaderBoard board;

    /// <summary>
    /// Leaves board null; setting id later picks the board.
    /// </summary>
    public DreamloLeaderBoard()
    {

    }

    public DreamloLeaderBoard(dreamloLeaderBoard board)
    {
        this.board = board;
    }

    bool ILeaderboard.loading
    {
        get
        {
            return DreamloSocialPlatform.Instance.GetLoading(this);
        }
    }

    string ILeaderboard.id
    {
        get
        {
            return board == null ? null : board.publicCode;
        }

        // Looks up a matching component on the platform object by publicCode; when several match,
        // the last one wins. With no match, a board set earlier is kept, and the warning fires
        // only if no board was ever set.
        set
        {
            if (board != null && board.publicCode == value)
                return;

            dreamloLeaderBoard[] boards = DreamloSocialPlatform.Instance.GetComponents<dreamloLeaderBoard>();
            foreach (dreamloLeaderBoard b in boards)
                if (b.publicCode == value)
                { board = b; }

            if (board == null)
                Debug.LogWarning("Dreamlo Leaderboard Not Config:" + value);
        }
    }

    UserScope ILeaderboard.userScope
    {
        get;
        set;
    }

    UnityEngine.SocialPlatforms.Range ILeaderboard.range
    {
        get;
        set;
    }

    TimeScope ILeaderboard.timeScope
    {
        get;
        set;
    }

    /// <summary>
    /// Returns the local user's entry from the loaded scores, matched by comparing playerName with
    /// the user's id. Otherwise it builds an unranked score named after the user. That score has
    /// rank -1 when no scores exist and -2 when scores exist but none matches.
    /// </summary>
    IScore ILeaderboard.localUserScore
    {
        get
        {
            var player = DreamloSocialPlatform.Instance.localUser;
            var allScores = GetScores();

            int rank = -1;

            if (allScores != null)
            {
                rank = -2;
                foreach (var score in allScores)
                {
                    if (score.RawScore.playerName == player.id)
                        return score;
                }
            }

            dreamloLeaderBoard.Score localScore = new dreamloLeaderBoard.Score();
            // DreamloScore parses this string back with DateTime.Parse in the invariant culture.
            localScore.dateString = DateTime.Now.ToString("D", CultureInfo.InvariantCulture);
            localScore.playerName = player.id;
            localScore.shortText = player.userName;
            return new DreamloScore(board.publicCode, localScore, rank);
        }
    }

    uint ILeaderboard.maxRange
    {
        get
        {
            return (uint)(board.ToScoreArray().Length);
        }
    }

    IScore[] ILeaderboard.scores
    {
        get
        {
            return GetScores();
        }
    }

    /// <summary>
    /// Ranks follow array order starting at 1, so the third raw score gets rank 3; a null array
    /// yields null.
    /// </summary>
    private DreamloScore[] GetScores()
    {
        var scores = board.ToScoreArray();

        if (scores != null)
        {
            var dreamloScores = new DreamloScore[scores.Length];
            for (int i = 0; i < dreamloScores.Length; ++i)
                dreamloScores[i] = new DreamloScore(board.publicCode, scores[i], i + 1);

            return dreamloScores;
        }

        return null;
    }

    string ILeaderboard.title
    {
        get
        {
            return board.leaderboardName;
        }
    }

    void ILeaderboard.LoadScores(Action<bool> callback)
    {
        DreamloSocialPlatform.Instance.LoadScores(this, callback);
    }

    void ILeaderboard.SetUserFilter(string[] userIDs)
    {

    }
}
