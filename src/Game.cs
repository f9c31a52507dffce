using UnityEngine;

/// <summary>
/// 游戏主控制脚本。
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// 暂停事件的回调委托。
    /// </summary>
    public delegate void OnPaused();
    /// <summary>
    /// 游戏恢复事件的回调委托。
    /// </summary>
    public delegate void OnResumed();
    /// <summary>
    /// 单键。
    /// </summary>
    public static Game Instance
    {
        get; private set;
    }
    /// <summary>
    /// 判断当前游戏是否处于暂停状态。
    /// </summary>
    public bool Paused { get; private set; }
    /// <summary>
    /// 游戏暂停事件。
    /// </summary>
    public event OnPaused onPaused;
    /// <summary>
    /// 游戏恢复事件。
    /// </summary>
    public event OnResumed onResumed;

    /// <summary>
    /// 设置游戏暂停。
    /// </summary>
    public void PauseGame()
    {
        // Pause and resume are idempotent; the events fire only on a real change of state.
        if (!Paused)
        {
            Paused = true;
            Time.timeScale = 0;
            if (onPaused != null)
            {
                onPaused();
            }
        }
    }
    /// <summary>
    /// 恢复游戏。
    /// </summary>
    public void ResumeGame()
    {
        if (Paused)
        {
            Paused = false;
            Time.timeScale = 1;
            if (onResumed != null)
            {
                onResumed();
            }
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Only this component survives scene loads; on a duplicate only the component is
            // destroyed, not its object.
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this);
        }
    }

	/// <summary>
    /// 在脚本初始化时重新启动游戏。
    /// </summary>
    void Start ()
    {
        // Start always forces the unpaused state and time scale 1, and raises onResumed only if it
        // was paused.
        ResumeGame();
    }
}
