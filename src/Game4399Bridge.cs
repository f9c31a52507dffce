/*
 * Connects Unity to the hosting web page. Static methods call page JavaScript functions through
 * Application.ExternalCall, and the public FromH5 methods receive the page's replies as JSON text.
 * Replies are parsed into result classes and passed to static events. When there is no subscriber,
 * or an exception occurs, only a console.log message goes back to the page.
 */
using UnityEngine;
using System;

public class Game4399Bridge : MonoBehaviour
{

    /// <summary>
    /// Static events outlive any one subscriber, so each listener must remove itself, as
    /// LeaderboardPanel4399 does.
    /// </summary>
    public static event ReportScoreCallback reportScoreCallback;
    public static event GetRankingCallback getRankingCallback;

    public delegate void ReportScoreCallback(bool suc, ReportScoreResult result);
    public delegate void GetRankingCallback(bool suc, GetRankResult result);

    void Awake()
    {
        //auto destroy this script in non4399 Platform
        Destroy(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Application.ExternalCall("FromUnityMessage", "Hello H5, I am Unity!");
    }

    #region H5 2 Unity, these functions are called by javascript

    public void FromH5ReportScoreCallback(string json)
    {
        if (reportScoreCallback != null)
        {
            ReportScoreResult result = null;
            bool success = false;

            try
            {
                // Empty or null JSON still fires the event, with success false and a null result.
                if (!string.IsNullOrEmpty(json))
                {
                    result = BTJsonUtil.DeserializeAs<ReportScoreResult>(json);
                    // success is true only when code equals 10000; any other code still passes the
                    // parsed result, with success false.
                    success = result.code == 10000;
                }
                reportScoreCallback(success, result);

            }
            catch (Exception e)
            {
                // The catch also covers exceptions thrown by subscribers, which are reported to
                // the page console rather than the Unity log.
                Application.ExternalCall("console.log", e.Message);
            }
        }
        else
        {
            Application.ExternalCall("console.log", "null report score callback");
        }
    }

    [Serializable]
    public class RankInfo
    {
        public int rank;
        public long score;
    }

    [Serializable]
    public class Game4399JsonParam
    {
        public int code;
        public string message;
    }

    /// <summary>
    /// Both result classes inherit code and message; data holds one RankInfo for a score report and
    /// an array for a ranking reply.
    /// </summary>
    [Serializable]
    public class ReportScoreResult : Game4399JsonParam
    {
        public RankInfo data;
    }

    [Serializable]
    public class GetRankResult : Game4399JsonParam
    {
        public RankInfo[] data;
    }

    public void FromH5GetRankCallback(string json)
    {
        if(getRankingCallback != null)
        {
            GetRankResult result = null;
            bool success = false;
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    result = BTJsonUtil.DeserializeAs<GetRankResult>(json);
                    success = result.code == 10000;
                }
                getRankingCallback(success, result);

            }
            catch (Exception e)
            {
                Application.ExternalCall("console.log", e.Message);
            }
        }
        else
        {
            Application.ExternalCall("console.log", "null get rank callback");
        }
    }

    public void FromH5Message(string message)
    {
        Debug.Log("From H5:" + message);
    }

    #endregion

    #region Unity 2 H5, these functions call javascript

    public static void Report4399Score(bool newRecord, long best)
    {
        // Only best, cast to int, is passed to the page's reportScore function.
        Application.ExternalCall("reportScore", (int)best);
    }

    public static void GetRank()
    {
        // The reply arrives later through FromH5GetRankCallback.
        Application.ExternalCall("getRank");
    }

    public static void MoreGame()
    {
        Application.ExternalCall("moreGame");
    }

    #endregion
}
