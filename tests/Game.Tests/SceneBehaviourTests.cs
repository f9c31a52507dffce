/*
 * Builds single behaviours on fresh game objects, or reaches the ones held by the launched scenes,
 * and then advances the engine frame by frame to check the positions, colours, meshes, active
 * states, log lines and loaded scenes they produce. The static helpers share the set-up: Put
 * creates an object that is either awake or asleep, and Until steps frames until a condition
 * holds. Each fact reads its results only after Engine.Run or Engine.Step has advanced time. Most
 * facts end with AssertNoException, so that an exception logged by any behaviour during the run
 * fails the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The scene behaviours, one test per kind. Behaviours that no scene holds are put on new objects, as the
/// program would use them; the ones the MainGame scene holds are reached there after Launch().
/// </summary>
public class SceneBehaviourTests : GameTest {
    /// <summary>A new object at position with the behaviour; an asleep one waits for Wake() so fields set before Awake.</summary>
    static T Put<T>(Vector3 position = default, bool asleep = false) where T : Component {
        // The object is named after the component type, which lets a failing test's log point to
        // the component it came from.
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = position;
        // Unity runs Awake when a component is added to an active object, so a sleeping object
        // puts off Awake until Wake. This lets the test set public fields that Awake reads.
        go.SetActive(!asleep);
        return go.AddComponent<T>();
    }

    static Transform Point(Vector3 position) {
        Transform t = new GameObject("Point").transform;
        t.position = position;
        return t;
    }

    static void Wake(Component c) {
        c.gameObject.SetActive(true);
    }

    /// <summary>Steps frames until the condition holds, for at most the given seconds.</summary>
    static bool Until(Func<bool> condition, float seconds) {
        // The loop is capped at seconds * 60 steps, so 0.4 s allows 24 steps. The loop also ends
        // early as soon as the condition is true.
        for (int i = 0; i < seconds * 60 && !condition(); i++) {
            Engine.Step();
        }
        // The condition is checked once more after the last step, so a condition that first holds
        // on the final frame still passes.
        return condition();
    }

    static bool Near(Vector3 a, Vector3 b, float within = 0.01f) {
        return Vector3.Distance(a, b) < within;
    }

    static bool Near(Color a, Color b) {
        // This sums the absolute differences of all four channels. A colour that is off by 0.004
        // in each of three channels gives 0.012 and fails, so the tolerance is tighter than 0.01
        // per channel.
        return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) + Mathf.Abs(a.a - b.a) < 0.01f;
    }

    [Fact]
    public void TweenMoversGoThereAndComeBack() {
        Floater floater = Put<Floater>(new Vector3(0, 1, 0));
        floater.endPositionOffset = new Vector3(0, 2, 0);
        floater.duration = 0.5f;
        ReverseFloater reverseFloater = Put<ReverseFloater>();
        reverseFloater.positionEnd = new Vector3(3, 0, 0);
        reverseFloater.duration = 0.5f;
        ReverseRotator rotator = Put<ReverseRotator>();
        rotator.rotationEnd = new Vector3(0, 90, 0);
        rotator.duration = 0.5f;
        ReverseScaler scaler = Put<ReverseScaler>();
        scaler.scaleStart = Vector3.one;
        scaler.scaleEnd = new Vector3(2, 2, 2);
        scaler.duration = 0.5f;
        Func<bool, bool> all = there =>
            Near(floater.transform.position, new Vector3(0, there ? 3 : 1, 0))
            && Near(reverseFloater.transform.localPosition, there ? new Vector3(3, 0, 0) : Vector3.zero)
            && Quaternion.Angle(rotator.transform.localRotation, Quaternion.Euler(0, there ? 90 : 0, 0)) < 0.5f
            && Near(scaler.transform.localScale, there ? new Vector3(2, 2, 2) : Vector3.one);
        // Half of the 0.5 s duration has passed, so every mover should be between its ends.
        // all(true) and all(false) must both be false here.
        Engine.Run(0.25f);
        // This checks that no mover jumps to its end or stays at its start. The floater starts at
        // y 1 and its offset is 2, so its far end is y 3.
        Assert.False(all(true) || all(false), "the movers take their duration");
        Assert.True(Until(() => all(true), 0.4f), "floaters, rotator and scaler reach their ends");
        Assert.True(Until(() => all(false), 0.6f), "and come back");
        Assert.True(Until(() => all(true), 0.6f), "and go again");

        // The point path snaps to its first point, then visits each point in turn and loops.
        PointArrayMovement path = Put<PointArrayMovement>(new Vector3(9, 9, 9));
        // The object is placed at (9,9,9), far from every point, so the first step can show that
        // the path snaps to points[0] instead of easing there.
        path.points = new[] { new Vector3(5, 0, 0), new Vector3(7, 0, 0), new Vector3(7, 2, 0) };
        path.duration = 1.5f;
        Engine.Step();
        Assert.True(Near(path.transform.localPosition, path.points[0], 0.2f));
        // The order 1, 2, 0, 1 shows that the path wraps from the last point back to the first and
        // keeps going. Each leg is given 0.6 s.
        foreach (int i in new[] { 1, 2, 0, 1 }) {
            Assert.True(Until(() => Near(path.transform.localPosition, path.points[i]), 0.6f), "point " + i);
        }

        // OnReset replays the move from its start.
        MovementForTime move = Put<MovementForTime>(new Vector3(9, 9, 9));
        move.startPosition = new Vector3(0, 0, 1);
        move.endPosition = new Vector3(0, 0, 4);
        move.duration = 0.5f;
        // SendMessage calls OnReset even if it is not public. The position must equal
        // startPosition at once, with no frames stepped.
        move.SendMessage("OnReset");
        Assert.Equal(move.startPosition, move.transform.position);
        Assert.True(Until(() => Near(move.transform.position, move.endPosition), 0.6f));
        move.SendMessage("OnReset");
        Assert.Equal(move.startPosition, move.transform.position);

        // The tween object shows itself, eases toward its end and is destroyed when it gets there.
        TweenObject tween = Put<TweenObject>(Vector3.zero, asleep: true);
        tween.speed = 5;
        // The object was created asleep, so this call must be what wakes it. It starts at z 2 and
        // heads for z 12.
        tween.StartTween(new Vector3(0, 0, 2), new Vector3(0, 0, 12));
        Assert.True(tween.gameObject.activeSelf);
        Engine.Run(0.25f);
        // The range checks easing, not a linear move. After 0.25 s at speed 5 the object is
        // already at least at z 8 but has not yet reached z 12.
        Assert.InRange(tween.transform.position.z, 8f, 11.9f);
        // Unity's == null is true for a destroyed object, so this waits for Destroy to take effect
        // and does not test whether the reference is null.
        Assert.True(Until(() => tween == null, 2f), "destroyed at the end");
        AssertNoException();
    }

    [Fact]
    public void SteadyMoversTurnMoveAndFollow() {
        Rotator rotator = Put<Rotator>();
        rotator.rotation = new Vector3(0, 90, 0);
        rotator.speed = 2;

        Transform center = Point(new Vector3(2, 0, 0));
        // The planet starts one unit from the centre at (2,0,0), so a correct orbit keeps the
        // distance at 1.
        Revolution planet = Put<Revolution>(new Vector3(3, 0, 0));
        planet.center = center;
        planet.axis = Vector3.up;
        planet.autoRevolutionDegree = 1;
        planet.autoDisableAfterTime = 0.25f;

        MovingGameItem item = Put<MovingGameItem>();
        item.speed = new Vector3(0, 0, 6);
        item.startMovingTime = 0.1f;
        item.stopMovingTime = 0.3f;

        Transform target = Point(Vector3.zero);
        TargetFollow follower = Put<TargetFollow>(new Vector3(0, 5, -10));
        // StartFollow with no target must throw and leave the follower disabled. Only the second
        // call, which passes a target, starts it.
        Assert.Throws<UnityException>(() => follower.StartFollow());
        Assert.False(follower.enabled);
        follower.StartFollow(target);
        Transform target2 = Point(Vector3.zero);
        TargetFollow locked = Put<TargetFollow>(new Vector3(0, 3, 0), asleep: true);
        locked.target = target2;
        locked.autoStartFollow = true;
        // This follower keeps its own x and follows only y and z. It updates in LateUpdate, which
        // is set before Wake so that its Awake uses these settings.
        locked.followX = false;
        locked.updateType = UpdateType.LateUpdate;
        Wake(locked);
        target.position = new Vector3(4, 0, 0);
        target2.position = new Vector3(5, 0, 5);

        Engine.Run(0.5f);
        // 90 degrees a second times speed 2 for 0.5 s.
        Assert.True(Quaternion.Angle(rotator.transform.rotation, Quaternion.Euler(0, 90, 0)) < 0.5f);
        // One degree a frame around the centre, for 0.25 s.
        Assert.Equal(1f, Vector3.Distance(planet.transform.position, center.position), 3);
        // At one degree a frame, 0.25 s of frames turns the planet about 15 degrees away from its
        // starting direction along +x. The range allows a frame or so either way, and the planet
        // turns itself off after that.
        Assert.InRange(Vector3.Angle(planet.transform.position - center.position, Vector3.right), 13.5f, 16.5f);
        Assert.False(planet.enabled);
        // 6 units a second between 0.1 s and 0.3 s.
        Assert.Equal(1.2f, item.transform.position.z, 1);
        // Movement stops at stopMovingTime and the component disables itself, so more frames add
        // nothing to the 1.2 units.
        Assert.False(item.enabled);
        // Followers keep their offset, except on a locked axis.
        Assert.True(Near(follower.transform.position, new Vector3(4, 5, -10)));
        // The follower started with offset (0,3,0) from a target at the origin. The target moves
        // to (5,0,5), and with x locked the follower ends at (0,3,5).
        Assert.True(Near(locked.transform.position, new Vector3(0, 3, 5)));
        follower.StopFollow();
        target.position = Vector3.zero;
        Engine.Run(0.2f);
        // After StopFollow the target returns to the origin, and the follower stays at the point
        // where it stopped.
        Assert.True(Near(follower.transform.position, new Vector3(4, 5, -10)));
        AssertNoException();
    }

    [Fact]
    public void ColourBehavioursTweenTheirMaterials() {
        MeshRenderer randomRenderer = Put<MeshRenderer>();
        RandomColor random = randomRenderer.gameObject.AddComponent<RandomColor>();
        random.colors = new[] { Color.green };
        // SerializedFields.Set writes fields that are serialized but not public, as a scene file
        // would.
        SerializedFields.Set(random, "mainRenderer", randomRenderer);
        SerializedFields.Set(random, "colorSwitchDuration", 0.2f);

        MeshRenderer boomRenderer = Put<MeshRenderer>();
        BlackBoomAnim boom = boomRenderer.gameObject.AddComponent<BlackBoomAnim>();
        SerializedFields.Set(boom, "startColor", Color.red);
        SerializedFields.Set(boom, "endColor", Color.black);
        boom.duration = 0.25f;

        // The boom goes from red to black over its 0.25 s duration and then back, so each leg is
        // given 0.35 s.
        Assert.True(Until(() => Near(boomRenderer.material.color, Color.black), 0.35f), "boom goes to its end colour");
        Assert.True(Until(() => Near(boomRenderer.material.color, Color.red), 0.35f), "and back");
        Assert.True(Until(() => Near(randomRenderer.material.color, Color.green), 1f), "random colour picks from its colours");

        // A new fade stops the running one on every renderer, the inactive child's too.
        MeshRenderer item = Put<MeshRenderer>();
        // The opaque red makes the result easy to check: only the alpha should change, and the rgb
        // must stay red.
        item.material.color = Color.red;
        MeshRenderer child = new GameObject("Child", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        child.transform.SetParent(item.transform);
        child.gameObject.SetActive(false);
        SetItemTransparency fader = item.gameObject.AddComponent<SetItemTransparency>();
        // The first fade goes toward alpha 0 over 1 s, so half a second later the alpha is between
        // 0.1 and 0.9.
        fader.DoTransparency(0f, 1f);
        Engine.Run(0.5f);
        Assert.InRange(item.material.color.a, 0.1f, 0.9f);
        // This second fade starts while the first is still running. If the first kept running, it
        // would pull the alpha toward 0 after the second finished, so an alpha of 0.4 at the end
        // shows that it was stopped.
        fader.DoTransparency(0.4f, 0.2f);
        Engine.Run(1.2f);
        Assert.True(Near(item.material.color, new Color(1, 0, 0, 0.4f)));
        // The child was inactive during the whole fade and still ends at 0.4.
        Assert.Equal(0.4f, child.material.color.a, 3);

        // The sky takes a copy of the skybox with its saved colour, and changes to another one each interval.
        Material asset = new Material((Shader)null);
        // The skybox asset is assigned before the sky behaviour wakes, so that the test can later
        // check the behaviour did not change the asset itself.
        RenderSettings.skybox = asset;
        Color[] colors = { Color.red, Color.green, Color.blue };
        AutoChangeSkyColor auto = Put<AutoChangeSkyColor>(Vector3.zero, asleep: true);
        // The SkyColorChanger is read from the same object even though the test never adds it. Its
        // colour list is set while the object is asleep, before Awake picks a colour.
        SerializedFields.Set(auto.GetComponent<SkyColorChanger>(), "colors", colors);
        auto.timeInterval = 2;
        Wake(auto);
        Material sky = RenderSettings.skybox;
        Assert.NotSame(asset, sky);
        Color first = sky.GetColor("_Color2");
        Assert.Contains(first, colors);
        // The interval is 2 s, so the colour must not change at 1.9 s. By 3.2 s it must have moved
        // to a different entry in the list.
        Engine.Run(1.9f);
        Assert.Equal(first, sky.GetColor("_Color2"));
        Engine.Run(1.3f);
        Assert.Contains(sky.GetColor("_Color2"), colors);
        Assert.NotEqual(first, sky.GetColor("_Color2"));
        // The original asset keeps white, which shows that only the copy was recoloured.
        Assert.Equal(Color.white, asset.GetColor("_Color2"));
        AssertNoException();
    }

    [Fact]
    public void SectorMeshAndScreenScaling() {
        Sector sector = Put<Sector>();
        sector.Radius = 2;
        sector.innerRadius = 1;
        sector.angleDegree = 90;
        sector.Segments = 3;
        // The mesh is built on a frame, so a step is needed before reading it.
        Engine.Step();
        Mesh mesh = sector.GetComponent<MeshFilter>().mesh;
        // Three segments between 0° and 90° give four angles, with an outer vertex and an inner
        // vertex at each one: 4 × 2 = 8. Six segments give 7 × 2 = 14.
        Assert.Equal(8, mesh.vertices.Length);
        // The outer vertex comes first and the inner one second. Angle 0 points along +z, so
        // radius 2 gives (0,0,2) and radius 1 gives (0,0,1).
        Assert.True(Near(mesh.vertices[0], new Vector3(0, 0, 2)) && Near(mesh.vertices[1], new Vector3(0, 0, 1)));
        Assert.True(Near(mesh.vertices[6], new Vector3(2, 0, 0)) && Near(mesh.vertices[7], new Vector3(1, 0, 0)));
        // Each segment is a quad made of two triangles. Three segments give 6 triangles, which is
        // 18 indices.
        Assert.Equal(new[] { 0, 3, 1, 2, 3, 0, 2, 5, 3 }, mesh.triangles.Take(9));
        Assert.Equal(18, mesh.triangles.Length);
        // The UVs put the outer vertex at 90° at (1,0.5) and the outer vertex at 0° at (0.5,1).
        Assert.True(mesh.uv[6] == new Vector2(1, 0.5f) && mesh.uv[0] == new Vector2(0.5f, 1));
        sector.Segments = 6;
        Engine.Step();
        Assert.Equal(14, sector.GetComponent<MeshFilter>().mesh.vertices.Length);
        // The mesh reference from before the rebuild now compares equal to null, so rebuilding
        // does not leave the old meshes behind.
        Assert.True(mesh == null, "the previous frame's mesh is destroyed");

        // A screen narrower than the reference matches width, a wider one height.
        CanvasScaler portrait = Put<CanvasScaler>();
        // The starting value of 0.5 is neither result, so the assertion shows that the component
        // wrote the value.
        portrait.matchWidthOrHeight = 0.5f;
        portrait.gameObject.AddComponent<AutoScaleWithScreen>();
        Engine.Step();
        Assert.Equal(0f, portrait.matchWidthOrHeight);
        // A 2400×1080 screen is wider than it is tall, which flips the match to height (1).
        Screen.width = 2400;
        Screen.height = 1080;
        CanvasScaler landscape = Put<CanvasScaler>();
        landscape.gameObject.AddComponent<AutoScaleWithScreen>();
        Engine.Step();
        Assert.Equal(1f, landscape.matchWidthOrHeight);
    }

    [Fact]
    public void RecyclersAndMessageTargetsSwitchObjects() {
        AutoRecycleOnCollision ball = Put<AutoRecycleOnCollision>();
        ball.gameObject.AddComponent<BoxCollider>();
        ball.collisonTags = new[] { "Block" };
        // This box overlaps the ball, but its tag is not in collisonTags, so the ball must stay
        // active.
        BoxCollider wall = Put<BoxCollider>(new Vector3(0, 0.5f, 0));
        wall.tag = "Wall";
        BoxCollider block = Put<BoxCollider>(new Vector3(0, 0, 5));
        block.tag = "Block";
        Engine.Run(0.1f);
        Assert.True(ball.gameObject.activeSelf, "another tag keeps it");
        // Moving the block into the ball makes the listed tag touch it, and the ball is
        // deactivated.
        block.transform.position = new Vector3(0, 0, 0.5f);
        Engine.Run(0.1f);
        Assert.False(ball.gameObject.activeSelf, "a listed tag recycles it");

        Transform head = Point(new Vector3(0, 0, 10));
        // x and y are far from the head, but z 8.1 is still ahead of the line at 10 − 2 = 8, so
        // the item stays.
        AutoRecycleBehindGameObject item = Put<AutoRecycleBehindGameObject>(new Vector3(-50, -50, 8.1f));
        item.theObject = head;
        item.behindDistance = new Vector3(0, 0, 2);
        Engine.Run(0.1f);
        Assert.True(item.gameObject.activeSelf, "only z is checked, and it is within the distance");
        // z 7.9 has passed that line at 8, so the item is recycled on the next step.
        item.transform.position = new Vector3(0, 0, 7.9f);
        Engine.Step();
        Assert.False(item.gameObject.activeSelf, "recycled behind the head");

        // The messages the game broadcasts (round start, game over, item spawn) switch each component's targets.
        GameObject[] targets = { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        // A and C start inactive and B starts active. The string from states reads "010" before
        // any message is sent.
        targets[0].SetActive(false);
        targets[2].SetActive(false);
        GameObject player = new GameObject("Player");
        var onStart = player.AddComponent<ActivateTargetsOnGameStart>();
        SerializedFields.Set(onStart, "targets", new[] { targets[0] });
        var onOver = player.AddComponent<ActivateTargetsOnGameOver>();
        onOver.action = ActivateTargetsOnMessage.Action.Deactivate;
        SerializedFields.Set(onOver, "targets", new[] { targets[1] });
        var onSpawn = player.AddComponent<ActivateTargetsOnSpawn>();
        SerializedFields.Set(onSpawn, "targets", new[] { targets[2] });
        Func<string> states = () => string.Concat(targets.Select(t => t.activeSelf ? "1" : "0"));
        // OnGameStart activates A ("110"), OnSpawn activates C ("111"), and OnGameOver, set to
        // Deactivate, turns off B ("101").
        player.BroadcastMessage("OnGameStart");
        Assert.Equal("110", states());
        player.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
        Assert.Equal("111", states());
        player.BroadcastMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
        Assert.Equal("101", states());

        // B was switched off by the game-over message above, so becoming active again here can
        // only come from the activator's Awake.
        AutoActiveOnAwake activator = Put<AutoActiveOnAwake>(Vector3.zero, asleep: true);
        activator.gameObjects = new[] { targets[1] };
        Wake(activator);
        Assert.True(targets[1].activeSelf);

        GameObject editorOnly = new GameObject("EditorOnly", typeof(DestroyOnAwake));
        Engine.Step();
        Assert.True(editorOnly == null);
        AssertNoException();
    }

    [Fact]
    public void SplashTraceRecorderAndPermissionRequest() {
        GameObject splash = new GameObject("Splash", typeof(ProducerSplash));
        // The first splash is still present after 0.3 s and gone after 0.45 s, so its display time
        // falls within that window.
        Engine.Run(0.3f);
        Assert.True(splash != null, "the first splash shows for splashTime");
        Engine.Run(0.15f);
        Assert.True(splash == null);
        // A second splash object is destroyed after a single step, without showing.
        GameObject again = new GameObject("Splash", typeof(ProducerSplash));
        Engine.Step();
        Assert.True(again == null, "a later load drops it at once");

        TraceRecorder trace = Put<TraceRecorder>(new Vector3(0, 0, 5));
        trace.recordKeys = new[] { KeyCode.Space };
        trace.recordRangeZ = new[] { 0f, 10f };
        trace.recordInterval = 0.2f;
        Func<int> traces = () => log.Count(line => line.StartsWith("TracePosition:"));
        // Holding the key records nothing before enabled is set.
        HoldKey(KeyCode.Space, 0.5f);
        Assert.Equal(0, traces());
        trace.enabled = true;
        Engine.Run(0.5f);
        Assert.Equal(0, traces());
        // A short hold while enabled and inside the z range 0 to 10 writes one trace line.
        HoldKey(KeyCode.Space, 0.1f);
        Assert.Equal(1, traces());
        trace.transform.position = new Vector3(0, 0, 11);
        // At z 11 the object is outside the range, so the hold adds nothing.
        HoldKey(KeyCode.Space, 0.5f);
        Assert.Equal(1, traces());
        trace.autoStartRecord = true;
        trace.transform.position = new Vector3(0, 0, 10);
        // With autoStartRecord at z 10, 0.5 s at the 0.2 s interval adds three records, which
        // makes four in total.
        Engine.Run(0.5f);
        Assert.Equal(4, traces());

        RequestAndroidPermission request = Put<RequestAndroidPermission>();
        request.permissions = new[] { "android.permission.WRITE_EXTERNAL_STORAGE" };
        Engine.Step();
        Assert.True(Logged("Android permissions requested (granted): android.permission.WRITE_EXTERNAL_STORAGE"));
        // A second request component with the same permissions must not log a second request.
        Put<RequestAndroidPermission>().permissions = request.permissions;
        Engine.Step();
        Assert.Single(log, line => line.StartsWith("Android permissions requested"));
        AssertNoException();
    }

    [Fact]
    public void HomeSceneMusicTipsAndButtonEffects() {
        Launch();
        IEnumerable<AudioSource> sources = AudioManager.Instance.GetComponents<AudioSource>();
        Assert.Contains(sources, s => s.clip != null && s.clip.name == "BGM" && s.isPlaying && s.loop);

        // Any key closes the tips and runs the close callback.
        Assert.True(IsShown("Canvas/HomePanel/TipsPanel"));
        int closed = 0;
        // This re-shows the already shown panel with a callback that counts closes. Any key then
        // closes it once and destroys the panel.
        Find("Canvas/HomePanel/TipsPanel").GetComponent<TipsPanel>().ShowPanel(() => closed++);
        HoldKey(KeyCode.Space, 0.1f);
        Assert.Equal(1, closed);
        Assert.Null(Find("Canvas/HomePanel/TipsPanel"));

        // A key releases clicks its button while shown and interactable; the button's click plays the sound.
        Button button = new GameObject("Button", typeof(Image), typeof(Button)).GetComponent<Button>();
        button.transform.SetParent(Find("Canvas").transform);
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        KeyboardClickEvent key = button.gameObject.AddComponent<KeyboardClickEvent>();
        key.isListening = true;
        key.listeningKeycode = KeyCode.Return;
        // The clip is 22050 samples at 44100 Hz, so 0.5 s long. It is still playing after the 0.1
        // s key hold.
        button.gameObject.AddComponent<ButtonClickEffect>().effectClip = AudioClip.Create("Tap", 22050, 1, 44100, false);
        // Letting the scene run for a second makes sure that no non-looping source is playing
        // before the key is pressed.
        Engine.Run(1f);
        Func<bool> effectPlaying = () => AudioManager.Instance.GetComponents<AudioSource>().Any(s => !s.loop && s.isPlaying);
        Assert.False(effectPlaying());
        HoldKey(KeyCode.Return, 0.1f);
        Assert.Equal(1, clicks);
        Assert.True(effectPlaying());
        // A button that is not interactable ignores the key, so the click count stays at 1.
        button.interactable = false;
        HoldKey(KeyCode.Return, 0.1f);
        Assert.Equal(1, clicks);
        AssertNoException();
    }

    [Fact]
    public void SceneLoadersLoadTheNamedScene() {
        Launch();
        GameObject canvas = Find("Canvas");
        ClickOnLoadScene clickLoader = Put<ClickOnLoadScene>();
        clickLoader.scene = "MainGame";
        Button button = clickLoader.gameObject.AddComponent<Button>();
        button.onClick.AddListener(clickLoader.LoadScene);
        // The listener is wired here because the Button added by the test has no listener from a
        // scene.
        button.onClick.Invoke();
        Engine.Run(1f);
        Assert.True(canvas == null, "the old scene is gone");
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.True(IsShown("Canvas/HomePanel/StartButton"));

        // The animated loader spins while loading and opens the scene openSceneAfterDone after loading is done.
        canvas = Find("Canvas");
        GameObject loaderObject = new GameObject("Loader");
        Image indicator = new GameObject("Indicator", typeof(Image)).GetComponent<Image>();
        indicator.transform.SetParent(loaderObject.transform);
        AnimationSceneLoader loader = loaderObject.AddComponent<AnimationSceneLoader>();
        // The loader's own set-up hides the indicator before any load starts.
        Assert.False(indicator.gameObject.activeSelf);
        loader.openSceneAfterDone = 0.2f;
        var progress = new List<float>();
        var loaded = new List<string>();
        loader.onSceneLoading += (l, name, p) => progress.Add(p);
        loader.onSceneLoaded += (l, name) => loaded.Add(name);
        loader.StartLoadScene("MainGame");
        Assert.True(indicator.gameObject.activeSelf);
        Engine.Run(0.15f);
        // The scene is not switched before openSceneAfterDone, so the old canvas is still alive
        // after 0.15 s.
        Assert.True(canvas != null, "held back until openSceneAfterDone");
        Assert.NotEqual(0f, indicator.transform.localEulerAngles.z);
        Assert.NotEmpty(progress);
        // While activation is held back, Unity's async load progress stops at 0.9, so every value
        // reported so far is below that.
        Assert.All(progress, p => Assert.True(p < 0.9f));
        Engine.Run(0.2f);
        // onSceneLoaded is raised exactly once, with the scene name.
        Assert.Equal(new[] { "MainGame" }, loaded);
        Assert.True(canvas == null, "the scene was loaded again");
        Assert.True(IsShown("Canvas/HomePanel/StartButton"));
        AssertNoException();
    }
}
