// Builders for the start scene and the prefabs it spawns and preloads (game entry, ads, dreamlo,
// database), standing in for the Unity editor's scene and prefab files.
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;
using static BuildUtil;

public static class AppEntryBuilders {
    [SceneBuilder("AppEntry")]
    static void AppEntryScene() {
        GameObject root = Go("AppEntry", null, typeof(Canvas), typeof(AppEntry));
        Add<Slider>(root.transform, "Slider");
    }

    [ResourceBuilder("GameEntry")]
    static GameObject GameEntry() {
        GameObject go = Go("GameEntry", null, typeof(SnakeGameDelegate));
        Set(go.GetComponent<BTGameDelegate>(), "mainGameStartSceneName", "MainGame");
        Set(go.GetComponent<BTGameDelegate>(), "preloadEntires", new[] {
            new BTGameDelegate.PreInstantiateEntry { resPath = "AdManager" },
            new BTGameDelegate.PreInstantiateEntry { resPath = "DreamloSocialPlatform" } });
        return go;
    }

    [ResourceBuilder("AdManager")]
    static GameObject AdManagerPrefab() {
        GameObject go = Go("AdManager", null, typeof(AdManager), typeof(BTAdsScript), typeof(InsertTypeAdHub),
            typeof(HeyzapAdsScript), typeof(LocalAd));
        Set(go.GetComponent<BTAdsScript>(), "btadsJsonUrl", Environment.GetEnvironmentVariable("BTADS_CONFIG_URL") ?? "");
        go.GetComponent<HeyzapAdsScript>().adHubPriority = 10;
        StoreChannelInfo.Channel[] tapTap = { StoreChannelInfo.Channel.TapTap };
        go.GetComponent<LocalAd>().localAds = new[] {
            new LocalAdEntry { adImage = Art("LocalAdApp"), androidPkgId = "com.example.snakepromo", supportedChannels = tapTap },
            new LocalAdEntry { adImage = Art("LocalAdWeb"), url = "https://example.com/promo", supportedChannels = tapTap } };
        return go;
    }

    [ResourceBuilder("DreamloSocialPlatform")]
    static GameObject DreamloPrefab() {
        GameObject go = Go("DreamloSocialPlatform", null, typeof(DreamloSocialPlatform));
        Board(go, GameAppConfig.DreamloLeaderboardIdTopScore, "Top Scores");
        Board(go, GameAppConfig.DreamloLeaderboardIdCombo, "Best Combos");
        go.GetComponent<DreamloSocialPlatform>().subPlatformImageEntries = new[] {
            Img(DreamloSocialPlatform.SubPlatform.Default), Img(DreamloSocialPlatform.SubPlatform.Dreamlo),
            Img(DreamloSocialPlatform.SubPlatform.GameTapTap) };
        return go;
    }

    static void Board(GameObject go, string publicCode, string title) {
        dreamloLeaderBoard board = go.AddComponent<dreamloLeaderBoard>();
        board.publicCode = publicCode;
        board.leaderboardName = title;
    }

    static DreamloSocialPlatform.SubPlatformImageEntry Img(DreamloSocialPlatform.SubPlatform p) {
        return new DreamloSocialPlatform.SubPlatformImageEntry { platform = p, image = new Texture2D(4, 4) { name = "Platform" + p } };
    }

    [ResourceBuilder("BTServiceDBManager")]
    static GameObject DBManager() {
        GameObject go = Go("BTServiceDBManager", null, typeof(SimpleSQLManager), typeof(RalveLia.BTServiceDBManager));
        go.GetComponent<SimpleSQLManager>().databaseFileName = "BTService.db";
        return go;
    }
}
