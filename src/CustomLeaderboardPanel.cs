/*
 * Drives a leaderboard panel. StartLoadRanking shows a loading tip and hands
 * OnLoadRankingActionFinished to loadEntriesAction. When the load succeeds with entries,
 * SetRankEntries puts the player's own entry at index 0, ahead of the others, and sizes the scroll
 * view. The scroll view's PlayerRankItem cells then read entries back through GetRankEntry. The
 * player set by SetLeaderboard fills in the placeholder self entry.
 */
using Mosframe;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class CustomLeaderboardPanel : MonoBehaviour, PlayerRankItem.IPlayerRankItemDataSource
{
    /// <summary>
    /// One row of the ranking; playerScore may be null on the self row when the player has no
    /// score.
    /// </summary>
    public class RankEntry
    {
        public IScore playerScore;
        public ILocalUser player;
        public bool isSelfRecord;//是否是自己的记录
    }

    private RankEntry[] entries;
    private RankEntry playerRank;

    private DynamicScrollView rankingScrollView;
    private Text tipsText;

    /// <summary>
    /// Set by the owner. It receives OnLoadRankingActionFinished and calls it with success, the
    /// ranked entries and the player's own entry, which may be null.
    /// </summary>
    public Action<System.Action<bool, RankEntry[], RankEntry>> loadEntriesAction;
    private ILeaderboard leaderboard;
    public ILocalUser player;

    public EditPlayerNamePanel editPlayerNamePanel;

    private Button editPlayerNameButton;

    public bool AllowEditPlayerName {
        get {
            return editPlayerNameButton.gameObject.activeSelf;
        }
        set {
            editPlayerNameButton.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Portrait screens, where height is greater than width, give 72; landscape and square screens
    /// give 128.
    /// </summary>
    float cellHeight {
        get {
            return Screen.height > Screen.width ? 72f : 128f;
        }
    }

    /// <summary>
    /// The EditNameButton and TipsText children must exist and editPlayerNamePanel must be
    /// assigned, or Awake throws. The list stays hidden until entries arrive.
    /// </summary>
    private void Awake()
    {
        rankingScrollView = GetComponentInChildren<DynamicScrollView>();
        editPlayerNameButton = transform.Find("EditNameButton").GetComponent<Button>();
        tipsText = transform.Find("TipsText").GetComponent<Text>();
        rankingScrollView.gameObject.SetActive(false);
        editPlayerNamePanel.ClosePanel();
    }

    void SetTitleLocalization(string term)
    {
        transform.Find("TitleText").GetComponent<Text>().SetLocalizedTerm(term);
    }

    /// <summary>
    /// With 10 entries the list holds 11 items: the self entry at index 0, then the given ones. A
    /// null playerEntry is replaced by a scoreless placeholder, which PlayerRankItem shows with the
    /// CLBOutOfLeaderboard term.
    /// </summary>
    private void SetRankEntries(RankEntry[] entries, RankEntry playerEntry)
    {
        playerRank = playerEntry;

        List<RankEntry> newEntries = new List<RankEntry>();

        if (playerRank == null)
        {
            playerRank = new RankEntry() { playerScore = null, player = player, isSelfRecord = true };
        }

        newEntries.Add(playerRank);
        newEntries.AddRange(entries);

        this.entries = newEntries.ToArray();
        rankingScrollView.totalItemCount = this.entries.Length;

        rankingScrollView.gameObject.SetActive(this.entries != null && this.entries.Length > 0);
    }

    public RankEntry GetRankEntry(int index)
    {
        return this.entries[index];
    }

    public void OnClickEditPlayerName()
    {
        editPlayerNamePanel.ShowEditPlayerName(player.userName);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
        // Destroys the parent container. A load callback that arrives later is caught by the null
        // check in OnLoadRankingActionFinished.
        GameObject.Destroy(transform.parent.gameObject);
    }

    public void StartLoadRanking()
    {
        tipsText.gameObject.SetActive(true);
        tipsText.SetLocalizedTerm("CLBLoading");

        if (loadEntriesAction != null)
            loadEntriesAction(OnLoadRankingActionFinished);
    }

    /// <summary>
    /// An empty or null result keeps the tip visible with a no-entry message and leaves the list
    /// hidden. Only a non-empty result replaces the entries and hides the tip.
    /// </summary>
    void OnLoadRankingActionFinished(bool suc, RankEntry[] entries, RankEntry playerRank)
    {
        if (this == null)
            return;

        if (suc)
        {
            if (entries == null || entries.Length == 0)
            {
                tipsText.SetLocalizedTerm("CLBNoRankingEntry");
            }
            else
            {
                SetRankEntries(entries, playerRank);

                tipsText.gameObject.SetActive(false);
            }
        }
        else
        {
            tipsText.SetLocalizedTerm("CLBLoadingFailure");
        }
    }

    /// <summary>
    /// The board title is used as a localization term and is applied only when it is non-empty.
    /// </summary>
    public void SetLeaderboard(ILeaderboard board, ILocalUser user)
    {
        leaderboard = board;

        player = user;

        if (!string.IsNullOrEmpty(leaderboard.title))
            SetTitleLocalization(leaderboard.title);
    }

}
