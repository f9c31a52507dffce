/*
 * Tracks the game's life cycle as a GameState and raises onGameStateChanged with the old and new
 * state on each change. It also holds the registered player and raises onPlayerReady on request.
 * Awake makes it the static Instance and sets Inited; Prepare, StartGame and GameOver move it to
 * the matching state.
 */
using UnityEngine;
public class GameController : MonoBehaviour {
	
	public enum GameState
    {
        Inited,
        PrepareThings,
        Gaming,
        Paused,
        Over
    }

    private volatile GameState gameState;

    public GameState State
    {
        get
        {
            return gameState;
        }
    }

    public delegate void OnGameStateChanged(GameController sender,GameState oldState,GameState currentState);

    public event OnGameStateChanged onGameStateChanged;

    public void SetGameState(GameState newState)
    {
        // There is no equality check, so setting the current state again still raises the event
        // with old and new state equal.
        GameState oldState = gameState;
        gameState = newState;

        if (onGameStateChanged != null)
        {
            onGameStateChanged(this, oldState, gameState);
        }
    }

    public bool IsGaming
    {
        get
        {
            return gameState == GameState.Gaming;
        }
    }

    public delegate void OnPlayerReady(GameController sender,PlayerBase player);

    public event OnPlayerReady onPlayerReady;

    public PlayerBase player;

    void Awake()
    {
        Instance = this;
        // This runs in Awake, so listeners added later never receive the change to Inited.
        SetGameState(GameState.Inited);
    }

    void OnDestroy()
    {
        // Only the current Instance clears the static, so destroying an older controller does not
        // unset a newer one.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static GameController Instance { get; private set; }

    public void Prepare()
    {
        SetGameState(GameState.PrepareThings);
    }

    public void StartGame()
    {
        SetGameState(GameState.Gaming);
    }

    public void RegisterPlayer(PlayerBase player)
    {
        this.player = player;
    }

    public void GameOver()
    {
        SetGameState(GameState.Over);
    }

    public void SetPlayerReady()
    {
        if(onPlayerReady != null)
        {
            // The player may be null if RegisterPlayer was not called first.
            onPlayerReady(this, player);
        }
    }
}
