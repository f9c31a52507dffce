/*
 * Stores per-player integer assets such as diamonds, color materials and best scores in
 * PlayerPrefs, under keys prefixed by PlayerSetting's UUID, through static methods. Init only
 * creates the object that survives scene loads and serves as the sender in playerAssetChanged.
 * SetPlayerItem raises that event with the old and new value on every write, including writes that
 * change nothing. The Add methods read, add and clamp at zero, then write through SetPlayerItem,
 * so listeners see those changes too.
 */
using UnityEngine;

public class PlayerAssetsCenter : MonoBehaviour
{
    public delegate void PlayerAssetChanged(PlayerAssetsCenter sender, string itemName, int originValue, int newValue);

    public static PlayerAssetsCenter Instance { private set; get; }

    public static event PlayerAssetChanged playerAssetChanged;

    public static void Init()
    {
        if(Instance == null)
        {
            // Before Init runs, Instance is null, and events are raised with a null sender.
            Instance = new GameObject("PlayerAssetsCenter", typeof(PlayerAssetsCenter)).GetComponent<PlayerAssetsCenter>();
            DontDestroyOnLoad(Instance.gameObject);
            Debug.Log("PlayerAssetsCenter Inited");
        }
        else
        {
            Debug.Log("PlayerAssetsCenter Was Inited");
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static int GetPlayerItem(string key)
    {
        // Missing keys read as 0.
        return PlayerPrefs.GetInt(PlayerSetting.GetPlayerSettingKey(key), 0);
    }

    public static void SetPlayerItem(string key,int value)
    {
        int originValue = GetPlayerItem(key);
        PlayerPrefs.SetInt(PlayerSetting.GetPlayerSettingKey(key), value);
        if(playerAssetChanged != null)
        {
            playerAssetChanged(Instance,key, originValue, value);
        }
    }

    public static int AddPlayerItem(string key,int addition)
    {
        int val = GetPlayerItem(key) + addition;
        // A negative result is clamped: 5 with -8 stores 0, and the event reports 5 to 0.
        if (val < 0) val = 0;
        SetPlayerItem(key, val);
        return val;
    }

    #region diamond
    public static int GetPlayerDiamonds(int diamondIndex)
    {
        string key = "diamond_" + diamondIndex;
        return GetPlayerItem(key);
    }

    public static int AddDiamonds(int diamondIndex,int addition)
    {
        return AddPlayerItem("diamond_" + diamondIndex, addition);
    }

    public static int[] GetPlayerDiamonds()
    {
        // Diamond slots are fixed at three, indices 0 to 2.
        int[] diamonds = new int[3];
        for (int i = 0; i < diamonds.Length; i++)
        {
            diamonds[i] = GetPlayerDiamonds(i);
        }
        return diamonds;
    }
    #endregion


    #region color material
    public static int GetColorMaterials(int colorIndex)
    {
        return GetPlayerItem("material_" + colorIndex);
    }

    public static int AddColorMaterials(int colorIndex, int addition)
    {
        return AddPlayerItem("material_" + colorIndex, addition);
    }

    /// <summary>
    /// Returns the value before the write, not the new one.
    /// </summary>
    public static int SetColorMaterials(int colorIndex,int value)
    {
        var origin = GetColorMaterials(colorIndex);
        SetPlayerItem("material_" + colorIndex, value);
        return origin;
    }

    public static int[] GetColorMaterials()
    {
        int[] colorMaterials = new int[3];
        for (int i = 0; i < colorMaterials.Length; i++)
        {
            colorMaterials[i] = GetColorMaterials(i);
        }
        return colorMaterials;
    }
    #endregion

    public static int GetBestScore(string sceneName)
    {
        return PlayerPrefs.GetInt(PlayerSetting.GetPlayerSettingKey("best_dis_" + sceneName),0);
    }

    public static int SetBestScore(string sceneName,int gameScore)
    {
        int lastBestScore = GetBestScore(sceneName);
        // Only a strictly higher score is written, and the result is the best score after the
        // call. A stored 120 with a new 100 returns 120.
        if (lastBestScore < gameScore)
        {
            PlayerPrefs.SetInt(PlayerSetting.GetPlayerSettingKey("best_dis_" + sceneName), gameScore);
            lastBestScore = gameScore;
        }
        return lastBestScore;
    }

    /// <summary>
    /// Checks that each item is at least its required value. A single shortfall returns false, and
    /// empty arrays return true.
    /// </summary>
    public static bool ItemsGreaterThan(string[] items,int[] values)
    {
        if (items.Length != values.Length)
            throw new System.ArgumentException("Items Length Must Equals Values Length");
        for (int i = 0; i < items.Length; i++)
        {
            if (GetPlayerItem(items[i]) < values[i])
                return false;
        }
        return true;
    }
}
