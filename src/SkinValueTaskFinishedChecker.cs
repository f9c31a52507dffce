/*
 * Decides which locked skins have met a numeric task by comparing a player or launch statistic
 * with the integer in SkinLockInfo. Skins already recorded in PlayerWarehouse never count, and
 * neither do lock states without a case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkinValueTaskFinishedChecker
{
    /// <summary>
    /// Keeps the input order; an empty collection gives an empty array.
    /// </summary>
    public static GameSkinItemBase[] GetValueTaskFinishedSkins(ICollection<GameSkinItemBase> skins)
    {
        List<GameSkinItemBase> valueFinishedSkins = new List<GameSkinItemBase>();
        foreach (var skin in skins)
        {
            if (IsSkinItemValueTaskFinished(skin))
            {
                valueFinishedSkins.Add(skin);
            }
        }
        return valueFinishedSkins.ToArray();
    }

    public static bool IsSkinItemValueTaskFinished(GameSkinItemBase skinItem)
    {
        //已经解锁了的不会再次解锁
        if (PlayerWarehouse.IsSkinUnlocked(skinItem.SkinName)) return false;

        // int.Parse throws if SkinLockInfo is not a plain integer, so each handled state needs a
        // numeric value.
        switch (skinItem.SkinLockState)
        {
            case GameSkinItemBase.LockState.RoundTopScore:
                // The comparison includes equality, so a requirement of 500 is met by a best score
                // of exactly 500.
                return PlayerWarehouse.BestScoreRecord >= int.Parse(skinItem.SkinLockInfo);
            case GameSkinItemBase.LockState.TotalScore:
                return PlayerWarehouse.PlayerTotalScore >= int.Parse(skinItem.SkinLockInfo);
            case GameSkinItemBase.LockState.AppContinuousLaunchDays:
                return GameInfo.ContinuousLaunchedDays >= int.Parse(skinItem.SkinLockInfo);
            case GameSkinItemBase.LockState.AppLaunchedDays:
                return GameInfo.TotalLaunchedDays >= int.Parse(skinItem.SkinLockInfo);
            case GameSkinItemBase.LockState.TotalRounds:
                // 玩x局
                return PlayerWarehouse.TotalGamePlayRounds >= int.Parse(skinItem.SkinLockInfo);
            case GameSkinItemBase.LockState.AgeOfPlayerDays:
                // 陪伴游戏x天
                int days = (int)(DateTime.Now.Date - GameInfo.FirstLaunchDateTime.Date).TotalDays;
                int requiredDays = int.Parse(skinItem.SkinLockInfo);
                return days >= requiredDays;
        }

        return false;
    }
}
