using System.Collections.Generic;

/// <summary>
/// The player's game records and unlocked skins, saved per player through PlayerSettingRW. Money
/// goes through PlayerAssetsCenter so its change event reaches the money labels.
/// </summary>
public class PlayerWarehouse
{
    public static int BestScoreRecord
    {
        get { return PlayerSettingRW.GetPlayerIntValue("BestScoreRecord", 0); }
        set { PlayerSettingRW.SetPlayerValue("BestScoreRecord", value); }
    }

    public static int PlayerTotalScore
    {
        get { return PlayerSettingRW.GetPlayerIntValue("PlayerTotalScore", 0); }
        set { PlayerSettingRW.SetPlayerValue("PlayerTotalScore", value); }
    }

    public static int TotalGamePlayRounds
    {
        get { return PlayerSettingRW.GetPlayerIntValue("TotalGamePlayRounds", 0); }
        set { PlayerSettingRW.SetPlayerValue("TotalGamePlayRounds", value); }
    }

    public static int PlayerMoney
    {
        get { return PlayerAssetsCenter.GetPlayerItem("PlayerMoney"); }
        set { PlayerAssetsCenter.SetPlayerItem("PlayerMoney", value); }
    }

    /// <summary>
    /// A copy of the saved list (a JSON array of skin names); changing it saves nothing.
    /// </summary>
    public static List<string> UnlockedSkinItems
    {
        get
        {
            var json = PlayerSettingRW.GetPlayerString("UnlockedSkinItems");
            if (string.IsNullOrEmpty(json)) return new List<string>();
            return BTJsonUtil.DeserializeAs<List<string>>(json);
        }
    }

    public static bool IsSkinUnlocked(string skinName)
    {
        return UnlockedSkinItems.Contains(skinName);
    }

    public static void UnlockItemSkin(string skinName)
    {
        var items = UnlockedSkinItems;
        if (!items.Contains(skinName))
        {
            items.Add(skinName);
            PlayerSettingRW.SetPlayerValue("UnlockedSkinItems", BTJsonUtil.Serialize(items));
        }
    }
}
