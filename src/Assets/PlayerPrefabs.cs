// Player skins built in code (standing in for the prefab files under Resources/Prefabs/Players): the snake that
// rides the road's spline along +z, its head on the pipe floor under RotatePlayer.
using FluffyUnderware.Curvy.Controllers;
using TMPro;
using UnityEngine;
using static BuildUtil;

/// <summary>
/// All nine skin builders call Player with only their own name, so the skins built here differ by
/// object name alone.
/// </summary>
public static class PlayerPrefabs {
    [ResourceBuilder("Prefabs/Players/PlayerDefault")]
    static GameObject PlayerDefault() { return Player("PlayerDefault"); }

    [ResourceBuilder("Prefabs/Players/PlayerBlue")]
    static GameObject PlayerBlue() { return Player("PlayerBlue"); }

    [ResourceBuilder("Prefabs/Players/PlayerRed")]
    static GameObject PlayerRed() { return Player("PlayerRed"); }

    [ResourceBuilder("Prefabs/Players/PlayerGreen")]
    static GameObject PlayerGreen() { return Player("PlayerGreen"); }

    [ResourceBuilder("Prefabs/Players/PlayerYellow")]
    static GameObject PlayerYellow() { return Player("PlayerYellow"); }

    [ResourceBuilder("Prefabs/Players/PlayerPurple")]
    static GameObject PlayerPurple() { return Player("PlayerPurple"); }

    [ResourceBuilder("Prefabs/Players/PlayerOrange")]
    static GameObject PlayerOrange() { return Player("PlayerOrange"); }

    [ResourceBuilder("Prefabs/Players/PlayerPink")]
    static GameObject PlayerPink() { return Player("PlayerPink"); }

    [ResourceBuilder("Prefabs/Players/PlayerGold")]
    static GameObject PlayerGold() { return Player("PlayerGold"); }

    /// <summary>Movement and steering stay off until MainGameController.Play turns them on.</summary>
    static GameObject Player(string name) {
        GameObject root = NewObject(name, null, typeof(PlayerBase));
        PlayerMovement movement = root.AddComponent<PlayerMovement>();
        movement.enabled = false;
        SplineController controller = root.AddComponent<SplineController>();
        // These listeners name PlayerMovement methods as strings, so renaming
        // OnReachControlPointOfSpline or OnReachEndPointOfSpline there needs the same change here.
        controller.OnControlPointReached.AddPersistentListener(movement, "OnReachControlPointOfSpline");
        controller.OnEndReached.AddPersistentListener(movement, "OnReachEndPointOfSpline");
        PlayerSpeedChanger speed = root.AddComponent<PlayerSpeedChanger>();
        // SetField writes the field by its name, so the string must match PlayerSpeedChanger's
        // field; the thresholds are given in rising order.
        SetField(speed, "scoreLevel", new[] { 20, 50, 100, 150, 200, 300 });
        // The speed changer gets the same PlayerMovement that the spline events were wired to
        // above.
        SetField(speed, "playerMovement", movement);

        // The head hangs under this child, so turning RotatePlayer swings the head around while
        // the root keeps following the spline.
        RotatePlayer rotate = AddChild<RotatePlayer>(root.transform, "RotatePlayer");
        rotate.enabled = false;
        GameObject head = ItemPrefabs.Mesh("SnakeHead", rotate.transform, ItemPrefabs.OnPipe(0));
        SphereCollider collider = head.AddComponent<SphereCollider>();
        // As a trigger, the head reports overlaps with balls, bombs and blocks without being
        // pushed by them.
        collider.isTrigger = true;
        collider.radius = 0.5f;
        AudioSource explosionAudio = head.AddComponent<AudioSource>();
        explosionAudio.clip = ItemPrefabs.Clip("SnakeBodyExplosion");
        SnakeHead snakeHead = head.AddComponent<SnakeHead>();
        SetField(snakeHead, "snakeBodyPrefab", Resources.Load<GameObject>("Prefabs/Items/SnakeBody"));
        // The HP label is a child of the head, so it turns and moves with it.
        SetField(snakeHead, "hpText", AddChild<TextMeshPro>(head.transform, "HPText"));
        // This is the AudioSource added to the head above, the one holding the SnakeBodyExplosion
        // clip.
        SetField(snakeHead, "snakeBodyExplosionAudioEffect", explosionAudio);
        SetField(snakeHead, "blockExplosionEffectPrefab", Resources.Load<GameObject>("Prefabs/Effects/Explosion"));

        // The blocking effect is set up last, with its own AudioSource; both lookups below return
        // that one component.
        GameObject blocking = NewObject("BlockingEffect", head.transform, typeof(ParticleSystem), typeof(AudioSource));
        blocking.GetComponent<AudioSource>().clip = ItemPrefabs.Clip("BreakBlock");
        SetField(blocking.AddComponent<SnakeBlockingEffect>(), "breakBlockAudioEffect", blocking.GetComponent<AudioSource>());
        return root;
    }
}
