/*
 * Static launch statistics kept in PlayerPrefs. Counts are stored as ints and dates as tick counts
 * in strings. Each property reads or writes its key on every access, with no caching, and
 * BTGameDelegate updates these values at start-up.
 */
using System;
using UnityEngine;


/// <summary>
/// 提供游戏数据统计相关信息的类。
/// </summary>
public class GameInfo
{

    /// <summary>
    /// 游戏启动次数。
    /// </summary>
    public static int LaunchTimes
    {
        get
        {
            // Reads 0 until a launch has been recorded.
            return PlayerPrefs.GetInt("LaunchTimes", 0);
        }
        set
        {
            PlayerPrefs.SetInt("LaunchTimes", value);
        }
    }
    /// <summary>
    /// 首次启动时间。
    /// </summary>
    public static DateTime FirstLaunchDateTime
    {
        get
        {
            string dateTicksStr = PlayerPrefs.GetString("FirstLaunchDateTimeTicks", "0");
            // With no stored value, the default "0" gives DateTime.MinValue. A stored string that
            // is not a number makes long.Parse throw.
            long ticks = long.Parse(dateTicksStr);
            return new DateTime(ticks);
        }
        set
        {
            // Only the ticks are stored, not the Kind, so a value read back is always of
            // unspecified kind.
            PlayerPrefs.SetString("FirstLaunchDateTimeTicks", value.Ticks.ToString());
        }
    }
    /// <summary>
    /// 最后启动时间。
    /// </summary>
    public static DateTime LastLaunchDateTime
    {
        get
        {
            string dateTicksStr = PlayerPrefs.GetString("LastLaunchDateTimeTicks", "0");
            long ticks = long.Parse(dateTicksStr);
            return new DateTime(ticks);
        }
        set
        {
            PlayerPrefs.SetString("LastLaunchDateTimeTicks", value.Ticks.ToString());
        }
    }
    /// <summary>
    /// 总启动天数。
    /// </summary>
    public static int TotalLaunchedDays
    {
        get
        {
            // Like the other counters, this reads 0 until BTGameDelegate first writes it.
            return PlayerPrefs.GetInt("TotalLaunchedDays", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalLaunchedDays", value);
        }
    }
    /// <summary>
    /// 连续启动总天数。
    /// </summary>
    public static int ContinuousLaunchedDays
    {
        get
        {
            return PlayerPrefs.GetInt("ContinuousLaunchedDays", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ContinuousLaunchedDays", value);
        }
    }
    /// <summary>
    /// 玩家使用时间统计。
    /// </summary>
    public static TimeSpan AgeOfPlayer
    {
        get
        {
            // Before a first-launch date is stored, this measures from DateTime.MinValue and gives
            // a very large span.
            return DateTime.Now - FirstLaunchDateTime;
        }
    }
}
