/*
 * Renders one leaderboard row in a DynamicScrollView. onUpdateItem asks the
 * IPlayerRankItemDataSource on the dataSource object for the entry at the given index. SetEntry
 * then fills in the rank, the name and score text, and the avatar sprite from that entry.
 * CustomLeaderboardPanel implements the data source interface.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Mosframe;
using UnityEngine.UI;

public class PlayerRankItem : UIBehaviour, IDynamicScrollViewItem
{
    public interface IPlayerRankItemDataSource
    { 
        CustomLeaderboardPanel.RankEntry GetRankEntry(int index);
    }

    private Image platformImage;
    private Text playerInfoText;
    private Text rankText;
    private CustomLeaderboardPanel.RankEntry rankEntry;

    public Transform dataSource;

    public string scoreSubfix = string.Empty;

    /// <summary>
    /// The self row is colored and prefixed with the localized CLBNameMe term; without a score it
    /// shows the CLBOutOfLeaderboard term instead of a value. Other rows need a non-null score.
    /// scoreSubfix is appended right after the value, so 350 with " pts" gives "350 pts".
    /// </summary>
    void SetEntry(CustomLeaderboardPanel.RankEntry entry)
    {
        this.rankEntry = entry;

        rankText.text = this.GetRankString();

        if (this.rankEntry.isSelfRecord)
        {
            //玩家自己的记录
            if(rankEntry.playerScore != null)
                this.playerInfoText.text = string.Format("<color=#DB9019>{0}({1})</color>\n{2}{3}",
                                                                "CLBNameMe".GetLocalizedString(),
                                                                this.rankEntry.player.userName,
                                                                this.rankEntry.playerScore.value,
                                                                scoreSubfix);
            else
                this.playerInfoText.text = string.Format("<color=#DB9019>{0}({1})</color>\n{2}",
                                                                "CLBNameMe".GetLocalizedString(),
                                                                this.rankEntry.player.userName,
                                                                "CLBOutOfLeaderboard".GetLocalizedString());
            
        
        }
        else
            this.playerInfoText.text = string.Format("{0}\n{1}{2}",
                                                        this.rankEntry.player.userName,
                                                        this.rankEntry.playerScore.value,
                                                        scoreSubfix);

        // A new sprite is created on every update from player.image, which must be non-null, with
        // its pivot at the center.
        var platformImageTexture = this.rankEntry.player.image;

        this.platformImage.sprite = Sprite.Create(platformImageTexture, new Rect(0f, 0f, platformImageTexture.width, platformImageTexture.height), Vector2.one * 0.5f);
    }

    /// <summary>
    /// A missing score gives an empty rank. Ranks above 999 are shown in whole thousands by integer
    /// division, so 1500 gives 1K+ and 12345 gives 12K+.
    /// </summary>
    string GetRankString()
    {
        if (rankEntry.playerScore == null)
            return string.Empty;

        if (this.rankEntry.playerScore.rank > 999)
            return string.Format("{0}K+", this.rankEntry.playerScore.rank / 1000);

        return this.rankEntry.playerScore.rank.ToString();
    }

    private void Awake()
    {
        this.platformImage = transform.Find("PlatformImage").GetComponent<Image>();
        this.playerInfoText = transform.Find("PlayerInfoText").GetComponent<Text>();
        this.rankText = transform.Find("RankText").GetComponent<Text>();
    }

    public void onUpdateItem(int index)
    {
        var dataSourceObj = this.dataSource.GetComponent<IPlayerRankItemDataSource>();

        if (dataSourceObj != null)
            SetEntry(dataSourceObj.GetRankEntry(index));
    }
}
