/*
 * Scene controller for the snake game. It keeps a static Instance and stores the chosen player and
 * stage prefab names in player settings. On Start it moves the game to Inited, builds the stage
 * and player, attaches the player to the stage spline and moves to PrepareThings with only the
 * home panel shown. Play starts the game from that state. The player-ready event shows the HUD,
 * and the Over state records the scores and shows the game-over panel. The prefabs are cached in
 * static fields, which outlive this component.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SnakeGameController : MonoBehaviour {
    [SerializeField]
    private string defaultPlayerName = "PlayerDefault";
    [SerializeField]
    private string defaultStageName = "StageDefault";
    [SerializeField]
    private string playerPrefabResourcesPath = "Prefabs/Players/";
    [SerializeField]
    private string stagePrefabResourcesPath = "Prefabs/Stages/";

    public static SnakeGameController Instance { get; private set; }

    /// <summary>
    /// Both names are kept through PlayerSettingRW, and Awake fills in the defaults when they are
    /// empty.
    /// </summary>
    public static string CachedPlayerName {
        get { return PlayerSettingRW.GetPlayerString("CachedPlayerName"); }
        set { PlayerSettingRW.SetPlayerValue("CachedPlayerName", value); }
    }
    public static string CachedStageName {
        get { return PlayerSettingRW.GetPlayerString("CachedStageName"); }
        set { PlayerSettingRW.SetPlayerValue("CachedStageName", value); }
    }

    public ItemGeneratorsManager ItemsGenerator {
        get {
            return mItemsGeneratorManager;
        }
    }

    /// <summary>
    /// PreparePlayer and PrepareStage load these only while they are null, so a new choice must be
    /// passed in to replace them.
    /// </summary>
    static GameObject cachedPlayerPrefab;
    static GameObject cachedStagePrefab;

    [SerializeField]
    private Transform mainCamera;

    [SerializeField]
    private ItemGeneratorsManager mItemsGeneratorManager;

    public HomePanel homePanel;
    public GameHUD gameHUD;
    public GameOverPanel gameOverPanel;

    void Awake() {
        // Set in Awake so other components can reach it from their Start.
        Instance = this;

        if (string.IsNullOrEmpty(CachedPlayerName)) {
            CachedPlayerName = defaultPlayerName;
        }
        if (string.IsNullOrEmpty(CachedStageName)) {
            CachedStageName = defaultStageName;
        }
    }

    private void Start() {
        PrepareGameSprites();

        gameHUD.gameObject.SetActive(false);
        gameOverPanel.gameObject.SetActive(false);
        homePanel.gameObject.SetActive(true);

        GameController.Instance.onGameStateChanged += GameController_Instance_onGameStateChanged;
        GameController.Instance.onPlayerReady += GameController_Instance_onPlayerReady;
    }

    public void PrepareGameSprites() {
        GameController.Instance.SetGameState(GameController.GameState.Inited);
        PrepareStage();
    }

    /// <summary>
    /// With a prefab, caches it and its name. Without one, loads for example
    /// Prefabs/Players/PlayerDefault, and only if nothing is cached yet.
    /// </summary>
    public void PreparePlayer(GameObject newPlayerPrefab = null) {
        if (newPlayerPrefab != null) {
            cachedPlayerPrefab = newPlayerPrefab;
            CachedPlayerName = newPlayerPrefab.name;
        }
        if (cachedPlayerPrefab == null) {
            cachedPlayerPrefab = Resources.Load<GameObject>(playerPrefabResourcesPath + CachedPlayerName);
        }
    }

    /// <summary>
    /// A positive delay defers the shake through DelayInvoke; a delay of zero or less shakes now.
    /// mainCamera needs a CameraShake component.
    /// </summary>
    public void ShakingCamera(float delay, float time) {
        Action shakingAct = () => {
            mainCamera.GetComponent<CameraShake>().PlayShaking(time);
        };
        if (delay > 0) {
            this.DelayInvoke(delay, () => {
                shakingAct();
            });
        }
        else {
            shakingAct();
        }
    }

    /// <summary>
    /// Only records the prefab and its name; the stage is built the next time the private
    /// PrepareStage runs.
    /// </summary>
    public void PrepareStage(GameObject newStagePrefab) {
        cachedStagePrefab = newStagePrefab;
        CachedStageName = newStagePrefab.name;
    }

    /// <summary>
    /// Order: create items, make sure a player prefab exists, load the stage, instantiate both,
    /// register the player, bind it to the road spline, then enter PrepareThings, the state Play
    /// checks.
    /// </summary>
    private void PrepareStage() {
        ItemsGenerator.CreateNewGameItems();

        PreparePlayer();
        if (cachedStagePrefab == null) {
            cachedStagePrefab = Resources.Load<GameObject>(stagePrefabResourcesPath + CachedStageName);
        }
        var road = Instantiate(cachedStagePrefab).GetComponentInChildren<PipeRoadSpline>();
        var player = Instantiate(cachedPlayerPrefab).GetComponent<PlayerBase>();
        GameController.Instance.RegisterPlayer(player);
        player.GetComponent<FluffyUnderware.Curvy.Controllers.SplineController>().Spline = road.GetComponent<FluffyUnderware.Curvy.CurvySpline>();
        GameController.Instance.SetGameState(GameController.GameState.PrepareThings);
    }

    public void AddScore(int score) {
        gameHUD.AddScore(score);
    }

    public void Play() {
        // Outside PrepareThings, for example once started, Play does nothing.
        if (GameController.Instance.State == GameController.GameState.PrepareThings) {
            GameController.Instance.StartGame();
            GameController.Instance.SetPlayerReady();

            GameController.Instance.player.GetComponent<PlayerMovement>().enabled = true;
            GameController.Instance.player.GetComponentInChildren<RotatePlayer>().enabled = true;

            // Reaches the player and its children, including SnakeHead.OnGameStart, which shows
            // the HP text one second later.
            GameController.Instance.player.BroadcastMessage("OnGameStart");
        }
    }

    void OnDestroy() {
        // The null check lets teardown run even when GameController.Instance is already gone.
        if (GameController.Instance != null) {
            GameController.Instance.onGameStateChanged -= GameController_Instance_onGameStateChanged;
            GameController.Instance.onPlayerReady -= GameController_Instance_onPlayerReady;
        }
    }

    private void GameController_Instance_onPlayerReady(GameController sender, PlayerBase player) {
        gameHUD.gameObject.SetActive(true);
    }

    private void GameController_Instance_onGameStateChanged(GameController sender, GameController.GameState oldState, GameController.GameState currentState) {
        if (currentState == GameController.GameState.Over) {
            bool newRecord = false;
            // Strictly greater: with a best of 40, a score of 40 is not a record, but it is still
            // added to the total below.
            if (gameHUD.Score > PlayerWarehouse.BestScoreRecord) {
                newRecord = true;
                PlayerWarehouse.BestScoreRecord = gameHUD.Score;

                TryReportScore(GameAppConfig.LeaderboardIdTopScore, GameAppConfig.DreamloLeaderboardIdTopScore,
                    gameHUD.Score);
            }
            // The total grows after every game, record or not.
            PlayerWarehouse.PlayerTotalScore += gameHUD.Score;
            gameOverPanel.ShowPanel(newRecord);
        }
    }

    private void TryReportScore(string normalLeaderboardId, string dreamloLeaderboardId, int value) {
        try {
            // Reports only while a social platform is active, to dreamlo first. Any exception is
            // logged, so the game-over panel still appears.
            if (Social.Active != null) {
                DreamloSocialPlatform.Instance.ReportScore(value, dreamloLeaderboardId, null);
                Social.Active.ReportScore(value, normalLeaderboardId, suc => {

                });
            }
        }
        catch (Exception ex) {
            Debug.LogException(ex);
        }
    }

    public void GameOver() {
        // GameController.GameOver is called two seconds after this request.
        this.DelayInvoke(2, () => {
            GameController.Instance.GameOver();
        });
    }
}
