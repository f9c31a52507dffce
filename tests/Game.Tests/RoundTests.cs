using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A round: one run through the whole round, then the rules it rests on. Layouts are laid
/// through the scene's own item generators on a road cleared by the manager's own recycling.</summary>
public class RoundTests : GameTest {
    const string Over = "Canvas/GameOverPanel";

    static ItemGeneratorsManager Items => SnakeGameController.Instance.ItemsGenerator;
    static SnakeHead Head => Object.FindObjectOfType<SnakeHead>();
    static PlayerMovement Player => Object.FindObjectOfType<PlayerMovement>();
    static float Angle => Player.RotatePlayer.transform.localEulerAngles.z;

    static bool RunUntil(Func<bool> done, float maxSeconds) {
        for (float t = 0; t < maxSeconds && !done(); t += 1f / 60f) {
            Engine.Step();
        }
        return done();
    }

    /// <summary>Lays one item by its generator at z; columnValues holds one value per column.</summary>
    static GameObject Place<T>(float z, params int[] columnValues) where T : ItemGenerator {
        T generator = Items.GetComponentInChildren<T>();
        GameItemGeneration generation = new GameItemGeneration { itemType = generator.ItemType, columnValues = columnValues };
        generator.GenerateItem(generation, z);
        return generation.generatedItem;
    }

    /// <summary>Starts by the button and recycles the laid-out items (all are ahead of the player).</summary>
    void StartOnClearRoad() {
        Launch();
        Click("Canvas/HomePanel/StartButton");
        Items.RecycleGameItems(new Vector3(0, 0, 1e4f));
    }

    /// <summary>Holds a steering key until the snake's angle (0..360) satisfies reached.</summary>
    static void SteerUntil(KeyCode key, Func<float, bool> reached) {
        Input.SetKey(key, true);
        Assert.True(RunUntil(() => reached(Angle), 2));
        Input.SetKey(key, false);
        Engine.Step();
    }

    static TMPro.TextMeshPro HPText(Block block) {
        return block.GetComponentInChildren<TMPro.TextMeshPro>();
    }

    static dreamloLeaderBoard.Score[] Board() {
        dreamloLeaderBoard board = Object.FindObjectsOfType<dreamloLeaderBoard>().First(b => b.publicCode == GameAppConfig.DreamloLeaderboardIdTopScore);
        board.LoadScores();
        return board.ToScoreArray();
    }

    [Fact]
    public void ARoundStartedByKeyEndsWithTheScoreSavedAndReported() {
        UnityEngine.Random.InitState(3);
        Launch();
        // D starts the round and turns the snake to the right edge, a lane that never holds bombs: the round ends
        // when blocks have used up the body, so every body segment was scored.
        HoldKey(KeyCode.D, 0.3f);
        Assert.Equal(GameController.GameState.Gaming, GameController.Instance.State);
        Assert.True(IsShown("Canvas/GameHUD"));
        Assert.Equal(90f, Angle, 3);
        Assert.True(RunUntil(() => IsShown(Over), 120), "the round did not end");
        Assert.False(IsShown("Canvas/GameHUD"));
        Assert.Equal(0, Head.SnakeBodyCount);
        Assert.True(Player.transform.position.z > 40, "items were passed");
        int score = int.Parse(TextOf(Over + "/ScoreButton/ScoreText"));
        Assert.True(score >= 10, "score " + score);
        Assert.Equal(score.ToString(), TextOf(Over + "/TopScoreText"));
        Assert.True(IsShown(Over + "/NewRecordLabel"));
        Assert.Equal(score, PlayerWarehouse.BestScoreRecord);
        Assert.Equal(score, PlayerWarehouse.PlayerTotalScore);
        Assert.Equal(1, PlayerWarehouse.TotalGamePlayRounds);
        Assert.Contains(Board(), s => s.playerName == DreamloSocialPlatform.playerId && s.score == score);
        AssertNoException();
    }

    [Fact]
    public void BallsGrowTheBodyWhoseSegmentsFollowTheHeadsTrail() {
        StartOnClearRoad();
        GameObject ball = Place<SnakeBallItemGenerator>(10, 0, 0, 5, 0, 0);
        Assert.True(RunUntil(() => !ball.activeSelf, 2), "ball not eaten");
        Assert.Equal(15, Head.SnakeBodyCount);
        Assert.Equal("15", Head.GetComponentInChildren<TMPro.TextMeshPro>(true).text);
        Engine.Run(1);
        SnakeBody[] bodies = Object.FindObjectsOfType<SnakeBody>().OrderBy(b => b.bodyIndex).ToArray();
        Assert.Equal(15, bodies.Length);
        // A turn to column 3 (at 40 degrees): the bend travels down the body; segments lie on the head's path, about a
        // unit apart, those behind the bend still straight below the axis.
        float bendStart = Head.transform.position.z;
        SteerUntil(KeyCode.D, a => a > 35 && a < 90);
        float bendEnd = Head.transform.position.z;
        Engine.Run(0.3f);
        Vector3 head = Head.transform.position;
        Assert.Equal(40f, Angle, 3);
        for (int i = 1; i < bodies.Length; i++) {
            Vector3 p = bodies[i].transform.position;
            Assert.InRange(Vector3.Distance(bodies[i - 1].transform.position, p), 0.6f, 1.1f);
            Assert.True(p.z < bodies[i - 1].transform.position.z);
            if (p.z < bendStart - 0.6f) {
                Assert.Equal(0, p.x, 2);
            }
            else if (p.z > bendEnd) {
                Assert.Equal(head.x, p.x, 2);
            }
        }
        Assert.True(bodies.Last().transform.position.z < bendStart, "tail behind the bend");
        Assert.Equal(head.x, bodies[1].transform.position.x, 2);
        // At most 20 segments are shown, whatever the count.
        ball = Place<SnakeBallItemGenerator>(head.z + 8, 0, 0, 0, 12, 0);
        Assert.True(RunUntil(() => !ball.activeSelf, 2), "second ball not eaten");
        Engine.Run(0.2f);
        Assert.Equal(27, Head.SnakeBodyCount);
        Assert.Equal(20, Object.FindObjectsOfType<SnakeBody>().Length);
        AssertNoException();
    }

    [Fact]
    public void BlocksDrainHpBodyAndScoreRaisingSpeedGapsPassAnEmptyBodyEndsTheRound() {
        StartOnClearRoad();
        Place<SnakeBallItemGenerator>(8, 0, 0, 15, 0, 0);
        Block[] row = Place<BlockItemGenerator>(20, 4, 4, 22, 4, 4).GetComponentsInChildren<Block>();
        Block[] gap = Place<BlockItemGenerator>(35, 4, 4, 0, 4, 4).GetComponentsInChildren<Block>();
        Block[] wall = Place<BlockItemGenerator>(50, 5, 5, 5, 5, 5).GetComponentsInChildren<Block>();
        ParticleSystem effect = Head.GetComponentInChildren<ParticleSystem>();
        PlayerMovement player = Player;
        Assert.Equal("22", HPText(row[2]).text);
        Assert.True(RunUntil(() => SnakeHead.Score == 5, 5));
        float z = player.transform.position.z;
        Assert.True(effect.isPlaying);
        Assert.True(RunUntil(() => SnakeHead.Score == 20, 5));
        Assert.Equal(z, player.transform.position.z);
        Assert.Equal(2, row[2].HP);
        Assert.Equal("2", HPText(row[2]).text);
        Assert.Equal(5, Head.SnakeBodyCount);
        Assert.Equal("20", TextOf("Canvas/GameHUD/ScoreText"));
        Assert.Equal(15f, player.speed);
        Assert.True(RunUntil(() => row[2].HP == 0, 2));
        Engine.Run(0.2f);
        Assert.Equal(15.5f, player.speed);
        Assert.Equal(3, Head.SnakeBodyCount);
        Assert.False(row[2].GetComponent<Renderer>().enabled);
        Assert.False(row[2].GetComponent<Collider>().enabled);
        Assert.False(HPText(row[2]).enabled);
        Assert.True(HPText(row[1]).enabled);
        Assert.True(row[1].GetComponent<Renderer>().enabled);
        Assert.Equal(new[] { 4, 4, 4, 4 }, new[] { row[0].HP, row[1].HP, row[3].HP, row[4].HP });
        Assert.True(player.transform.position.z > z, "moving on");
        Assert.False(effect.isPlaying);
        // The gap (HP 0) is hidden and passed for free.
        Assert.False(gap[2].GetComponent<Collider>().enabled);
        Assert.True(RunUntil(() => player.transform.position.z > 40, 2));
        Assert.Equal(22, SnakeHead.Score);
        Assert.Equal(3, Head.SnakeBodyCount);
        // The last segment ends the round against the wall, which keeps what is left.
        Assert.True(RunUntil(() => player.GameOver, 3));
        Assert.Equal(2, wall[2].HP);
        Assert.Null(wall[2].Blocking);
        Assert.Equal(25, SnakeHead.Score);
        Engine.Run(0.5f);
        Assert.Equal(2, wall[2].HP);
        Assert.False(IsShown(Over));
        Engine.Run(2);
        Assert.Equal("25", TextOf(Over + "/ScoreButton/ScoreText"));
        AssertNoException();
    }

    [Fact]
    public void SteeringPicksTheColumnThatIsHitAndABombEndsTheRound() {
        Launch();
        // A starts and turns left up to the bound, D turns back: 10 degrees a step, so column 1 (-37.44) at -40.
        SteerUntil(KeyCode.A, a => a == 270);
        HoldKey(KeyCode.A, 0.2f);
        Assert.Equal(270f, Angle, 3);
        SteerUntil(KeyCode.D, a => a > 315);
        Assert.Equal(320f, Angle, 3);
        Items.RecycleGameItems(new Vector3(0, 0, 1e4f));
        float z = Player.transform.position.z;
        GameObject mine = Place<SnakeBallItemGenerator>(z + 10, 0, 4, 0, 0, 0);
        GameObject other = Place<SnakeBallItemGenerator>(z + 10, 0, 0, 3, 0, 0);
        GameObject passed = Place<BlackBoomItemGenerator>(z + 20, 0, 0, 1, 0, 0);
        GameObject boom = Place<BlackBoomItemGenerator>(z + 30, 0, 1, 0, 0, 0);
        Assert.True(RunUntil(() => Player.GameOver, 4), "no bomb hit");
        Assert.False(mine.activeSelf);
        Assert.True(other.activeSelf);
        Assert.Equal(14, Head.SnakeBodyCount);
        Assert.True(passed.transform.Find("BoomBody (0)").gameObject.activeSelf);
        Assert.True(Player.transform.position.z < z + 30, "stopped at the bomb");
        z = Player.transform.position.z;
        Engine.Run(2.2f);
        Assert.Equal(z, Player.transform.position.z);
        Assert.False(boom.transform.Find("BoomBody (0)").gameObject.activeSelf);
        Assert.True(IsShown(Over));
        Assert.False(IsShown(Over + "/NewRecordLabel"));
        Assert.Equal("0", TextOf(Over + "/ScoreButton/ScoreText"));
        AssertNoException();
    }

    [Fact]
    public void ATouchMovingInTheLowerHalfStartsTheRoundAndSteersAsAMouseDragDoes() {
        Launch();
        // 60 pixels a step of a touch moving right turn the snake 10 degrees (180 a screen width) up to the bound.
        Input.SetTouches(new Touch { position = new Vector2(540, 480), phase = TouchPhase.Began });
        Engine.Step();
        Input.SetTouches(new Touch { position = new Vector2(600, 480), deltaPosition = new Vector2(60, 0), phase = TouchPhase.Moved });
        Assert.True(RunUntil(() => Angle > 89.9f, 1));
        Assert.Equal(GameController.GameState.Gaming, GameController.Instance.State);
        Input.SetTouches();
        // The held mouse button dragged 270 pixels left turns it back 45 degrees.
        Input.SetMousePosition(new Vector3(600, 480, 0));
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Run(0.1f);
        Input.SetMousePosition(new Vector3(330, 480, 0));
        HoldKey(KeyCode.Mouse0, 0.1f);
        Assert.Equal(45f, Angle, 3);
        AssertNoException();
    }

    [Fact]
    public void ItemsSpawnAheadAndRecycleBehindOnAnEndlessRoad() {
        UnityEngine.Random.InitState(3);
        Launch();
        // At the left bound the snake runs in column 0, free of bombs; a big ball feeds it for the blocks.
        SteerUntil(KeyCode.A, a => a == 270);
        Place<SnakeBallItemGenerator>(Player.transform.position.z + 10, 300, 0, 0, 0, 0);
        Transform[] generators = Items.GetComponentsInChildren<ItemGenerator>().Select(g => g.transform).ToArray();
        int maxItems = 0;
        for (int i = 0; i < 30 && Player.transform.position.z < 330; i++) {
            Engine.Run(1);
            float z = Player.transform.position.z;
            var active = generators.SelectMany(g => g.Cast<Transform>()).Where(t => t.gameObject.activeSelf).Select(t => t.position.z).ToArray();
            maxItems = Math.Max(maxItems, generators.Sum(g => g.childCount));
            Assert.True(active.Min() > z - 50 - 120, "items left behind at " + z);
            Assert.True(active.Max() > z + 40, "nothing ahead of " + z);
        }
        // The chain of three roads of 100 units ended at 300: the snake is past it on a road moved on ahead.
        Assert.False(Player.GameOver);
        Assert.True(Player.transform.position.z > 320, "stopped at " + Player.transform.position.z);
        Assert.True(maxItems < 40, "items are not reused: " + maxItems);
        AssertNoException();
    }

    [Fact]
    public void RowsGiveOneItemPerPositiveColumnInRangeEveryRoadRowPassable() {
        UnityEngine.Random.InitState(1);
        Launch();
        int[] seen = new int[5];
        for (int i = 0; i < 200; i++) {
            int[] map = ItemGenerator.GetRandomRowMap(5, new RangeInt(-3, 8), true);
            Assert.Equal(0, map[0] + map[4]);
            Assert.All(map, v => Assert.InRange(v, 0, 4));
            foreach (int v in map) {
                seen[v]++;
            }
        }
        Assert.All(seen, n => Assert.True(n > 0));
        GameItemGeneration[] gens = ItemGenerator.GetGameItemGenerations(3, new[] { 0, 2, -1, 5, 0 });
        Assert.Equal(new[] { new[] { 0, 2, 0, 0, 0 }, new[] { 0, 0, 0, 5, 0 } }, gens.Select(g => g.columnValues));
        Assert.All(gens, g => Assert.Equal(3, g.itemType));
        // The manager's rows (the first stretch and three more): every 12 units from 40, balls on even rows, bombs
        // on the others but never in the outer columns, every 4th a block row with a gap or a weak block.
        for (int i = 0; i < 3; i++) {
            Items.CreateNewGameItems();
        }
        Func<Transform, int> row = t => (int)Math.Round((t.position.z - 40) / 12);
        Func<Vector3, int> column = p => (int)Math.Round(Mathf.Atan2(p.x, -p.y) * Mathf.Rad2Deg / 37.44f + 2);
        Transform[] rows = Items.GetComponentsInChildren<BlockItemGenerator>()[0].transform.Cast<Transform>().ToArray();
        Assert.Equal(Enumerable.Range(0, 10).Select(i => 4 * i + 3), rows.Select(row).OrderBy(r => r));
        Assert.All(rows, t => Assert.Contains(t.GetComponentsInChildren<Block>(true), b => b.HP <= 2));
        foreach (SnakeBall ball in Object.FindObjectsOfType<SnakeBall>()) {
            Assert.Equal(0, row(ball.transform) % 2);
            Assert.True(ball.SnakeBallValue > 0);
            Assert.Equal(ball.SnakeBallValue.ToString(), ball.GetComponentInChildren<TMPro.TextMeshPro>().text);
        }
        foreach (BlackBoom boom in Object.FindObjectsOfType<BlackBoom>()) {
            Assert.Equal(1, row(boom.transform) % 2);
            Assert.NotEqual(3, row(boom.transform) % 4);
            Assert.InRange(column(boom.transform.Find("BoomBody (0)").position), 1, 3);
        }
    }

    [Fact]
    public void OnlyAScoreAboveTheBestIsARecordAndInterstitialsFollowTheirCadence() {
        // Game over tries an ad every 4th time (video first every 8th) within five minutes of the last ad, else every
        // 3rd (video first every 6th): the first round is an ad turn either way, the second is none.
        for (int round = 1; round <= 2; round++) {
            StartOnClearRoad();
            AdManager ads = AdManager.Instance;
            while (round == 1 && ads.GetTryShowInsertAdTimes() % 24 != 12) {
                ads.IncTryShowInsertAdTimes();
            }
            int tries = ads.GetTryShowInsertAdTimes();
            Place<BlockItemGenerator>(15, 9, 9, 3, 9, 9);
            Place<BlackBoomItemGenerator>(30, 0, 0, 1, 0, 0);
            int log0 = log.Count;
            Assert.True(RunUntil(() => IsShown(Over), 6));
            Engine.Run(0.5f);
            Assert.Equal("3", TextOf(Over + "/ScoreButton/ScoreText"));
            Assert.Equal("3", TextOf(Over + "/TopScoreText"));
            Assert.Equal(round == 1, IsShown(Over + "/NewRecordLabel"));
            Assert.Equal(3, PlayerWarehouse.BestScoreRecord);
            Assert.Equal(3 * round, PlayerWarehouse.PlayerTotalScore);
            Assert.Equal(3, Board().Single().score);
            Assert.Equal(tries + 1, ads.GetTryShowInsertAdTimes());
            Assert.Equal(round == 1, log.Skip(log0).Any(l => l == "Heyzap: interstitial show" || l.Contains("interstitial admob-interstitial: shown")));
            Assert.Equal(round != 1, Find(Over).GetComponent<GameOverPanel>().enabled);
            AssertNoException();
            Engine.Reset(data);
        }
    }
}
