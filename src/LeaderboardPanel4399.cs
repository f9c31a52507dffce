/*
 * Displays ranking data. On Start it shows a loading text, subscribes to
 * Game4399Bridge.getRankingCallback and requests the ranking. On the reply it unsubscribes and
 * writes one line per entry or a status message.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPanel4399 : MonoBehaviour {

    public Text rankListText;

    void Start()
    {
        rankListText.text = "Loading...";
        GetRanking();
    }

    void GetRanking()
    {
        Game4399Bridge.getRankingCallback += Game4399Bridge_getRankingCallback;
        Game4399Bridge.GetRank();
    }

    private void Game4399Bridge_getRankingCallback(bool suc, Game4399Bridge.GetRankResult result)
    {
        // Unsubscribing first means the panel handles only one reply.
        Game4399Bridge.getRankingCallback -= Game4399Bridge_getRankingCallback;

        // Success with entries lists them, so two entries give two lines such as
        // "Score:120,Rank:1". Failure shows the failure text, and success with null or empty data
        // shows "No Data".
        if (suc && result != null &&  result.data != null && result.data.Length > 0)
        {
            string str = string.Empty;
            foreach(Game4399Bridge.RankInfo rank in result.data)
            {
                str += string.Format("Score:{0},Rank:{1}\n", rank.score, rank.rank);
            }
            rankListText.text = str;
        }
        else if (!suc)
        {
            rankListText.text = "Fail To Load Data";
        }
        else
        {
            rankListText.text = "No Data";
        }
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // A reply that comes after the panel is gone is not handed to it.
        Game4399Bridge.getRankingCallback -= Game4399Bridge_getRankingCallback;
    }

    public void OnClickPanel()
    {

    }

    public static void ShowLeaderboardPanel()
    {
        // The panel is parented to whichever Canvas FindObjectOfType returns, and the call needs
        // Game4399.Instance to be set.
        Canvas canvas = FindObjectOfType<Canvas>();
        Instantiate(Game4399.Instance.leaderBoardPrefab, canvas.transform);
    }
}
