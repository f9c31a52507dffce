// Builders for the start scene and the prefabs it spawns and preloads (game entry, ads, dreamlo,
// database), standing in for the Unity editor's scene and prefab files.
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;
using static BuildUtil;

/// <summary>
/// Each attribute string is the name the builder is found by. "AdManager" and
/// "DreamloSocialPlatform" here are the same strings GameEntry lists as preload resource paths.
/// </summary>
public static class AppEntryBuilders {
    [SceneBuilder("AppEntry")]
    static void AppEntryScene() {
        // The entry scene is one root object carrying a Canvas and AppEntry, with a Slider child.
        GameObject root = NewObject("AppEntry", null, typeof(Canvas), typeof(AppEntry));
        AddChild<Slider>(root.transform, "Slider");
    }

    [ResourceBuilder("GameEntry")]
    static GameObject GameEntry() {
        GameObject go = NewObject("GameEntry", null, typeof(SnakeGameDelegate));
        // SetField assigns by field name through SerializedFields, so each string must match the
        // declared field name character for character, including "preloadEntires".
        SetField(go.GetComponent<BTGameDelegate>(), "mainGameStartSceneName", "MainGame");
        // The two entries give the resources preloaded at start, matching two builders in this
        // class.
        SetField(go.GetComponent<BTGameDelegate>(), "preloadEntires", new[] {
            new BTGameDelegate.PreInstantiateEntry { resPath = "AdManager" },
            new BTGameDelegate.PreInstantiateEntry { resPath = "DreamloSocialPlatform" } });
        return go;
    }

    [ResourceBuilder("AdManager")]
    static GameObject AdManagerPrefab() {
        GameObject go = NewObject("AdManager", null, typeof(AdManager), typeof(BTAdsScript), typeof(InsertTypeAdHub),
            typeof(HeyzapAdsScript), typeof(LocalAd));
        // When BTADS_CONFIG_URL is unset, the field gets "" rather than null.
        SetField(go.GetComponent<BTAdsScript>(), "btadsJsonUrl", Environment.GetEnvironmentVariable("BTADS_CONFIG_URL") ?? "");
        go.GetComponent<HeyzapAdsScript>().adHubPriority = 10;
        StoreChannelInfo.Channel[] tapTap = { StoreChannelInfo.Channel.TapTap };
        // Both local ads are limited to the TapTap channel. One opens by package id and the other
        // by url.
        go.GetComponent<LocalAd>().localAds = new[] {
            new LocalAdEntry { adImage = BlankSprite("LocalAdApp"), androidPkgId = "com.example.snakepromo", supportedChannels = tapTap },
            new LocalAdEntry { adImage = BlankSprite("LocalAdWeb"), url = "https://example.com/promo", supportedChannels = tapTap } };
        return go;
    }

    [ResourceBuilder("DreamloSocialPlatform")]
    static GameObject DreamloPrefab() {
        GameObject go = NewObject("DreamloSocialPlatform", null, typeof(DreamloSocialPlatform));
        // Each call adds another dreamloLeaderBoard component to the same object, first the top
        // score board, then the combo board.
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
        // Each image is a 4x4 placeholder texture named "Platform" plus the enum name, e.g.
        // "PlatformDreamlo".
        return new DreamloSocialPlatform.SubPlatformImageEntry { platform = p, image = new Texture2D(4, 4) { name = "Platform" + p } };
    }

    [ResourceBuilder("BTServiceDBManager")]
    static GameObject DBManager() {
        GameObject go = NewObject("BTServiceDBManager", null, typeof(SimpleSQLManager), typeof(RalveLia.BTServiceDBManager));
        go.GetComponent<SimpleSQLManager>().databaseFileName = "BTService.db";
        return go;
    }
}
