/*
 * Persistent singleton that drives app start-up. Awake keeps the first instance across scene
 * loads, increments the stored launch count and calls OnGameWillLaunch, while any later copy
 * destroys its own GameObject. Start updates the launch statistics in GameInfo, calls
 * OnFirstLaunch on the first launch and then OnGameDidLaunch. Unless AppEntry.StartByAppEntryScene
 * is set, Start also sends MainGameSceneStarted, which reaches OnMainGameSceneStarted at most
 * once. Subclasses add behaviour through the four protected virtual hooks, and
 * GetPreInstantiateEntries turns the serialized preload list into copies whose prefabs are
 * resolved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 游戏状态代理脚本。
/// 负责游戏的初始化流程的控制。
/// </summary>
public class BTGameDelegate : MonoBehaviour {
    /// <summary>
    /// 预实例化的条目定义。
    /// </summary>
    [Serializable]
    public class PreInstantiateEntry
    {
        /// <summary>
        /// 预制体。
        /// </summary>
        public GameObject prefab;
        /// <summary>
        /// 预制体资源路径，如果指定了Prefab则无效。
        /// </summary>
        public string resPath;
        /// <summary>
        /// 延迟实例化的时间（s）。
        /// </summary>
        public float delay;
        /// <summary>
        /// 是否启用预实例化。
        /// </summary>
        public bool enabled = true;
    }
    /// <summary>
    /// 单件对象。
    /// </summary>
    public static BTGameDelegate Instance
    {
        get; private set;
    }
    /// <summary>
    /// 预实例化条目列表。
    /// </summary>
    [SerializeField]
    private PreInstantiateEntry[] preloadEntires;
    /// <summary>
    /// 判断OnMainGameSceneStarted方法是否已经被调用。
    /// </summary>
    private bool isOnMainGameSceneStartedCalled = false;
    /// <summary>
    /// 如果不是APP发布版本，则重置游戏数据。
    /// </summary>
    [SerializeField]
    private bool resetDataInEditorMode = true;
    /// <summary>
    /// 开始场景名称。
    /// </summary>
    [SerializeField]
    private string mainGameStartSceneName = "MainGame";


    /// <summary>
    /// 获取用于预实例化的条目列表。
    /// </summary>
    /// <returns>预实例化条目列表。</returns>
    public List<PreInstantiateEntry> GetPreInstantiateEntries()
    {
        List<PreInstantiateEntry> result = new List<PreInstantiateEntry>();
        int entryIndex = 0;
        // Disabled entries are skipped before any copying or loading happens.
        foreach (PreInstantiateEntry entry in preloadEntires)
        {
            //Skip Disabled
            if(!entry.enabled)
            {
                continue;
            }
            // Works on a copy, so a prefab resolved from resPath is never written back into the
            // serialized entry.
            PreInstantiateEntry tmpEntry = new PreInstantiateEntry() { enabled = true, prefab = entry.prefab, resPath = entry.resPath, delay = entry.delay };

            // An assigned prefab takes precedence; resPath is only loaded when the prefab field is
            // empty.
            if (tmpEntry.prefab == null && !string.IsNullOrEmpty(tmpEntry.resPath))
            {
                //try load...
                try
                {
                    // Resources.Load returns null when no GameObject exists at the path, so a bad
                    // path normally ends in the error below rather than in the catch.
                    tmpEntry.prefab = Resources.Load<GameObject>(tmpEntry.resPath);
                }
                catch (Exception)
                {
                    Debug.LogWarningFormat("Can't Not Load Resource Of Path:{0}", entry.resPath);
                }
            }

            if (tmpEntry.prefab == null)
            {
                // Unresolvable entries are logged and dropped. The index in the message counts
                // only enabled entries, because disabled ones continue before the increment.
                Debug.LogError(string.Format("Preload Entry({0}) Is Empty Entry", entryIndex));
            }
            else
            {
                result.Add(tmpEntry);
            }
            entryIndex++;
        }
        return result;
    }
    /// <summary>
    /// 获取游戏启动场景的名称。
    /// </summary>
    /// <returns>游戏主场景名称。</returns>
    public string GetMainGameStartSceneName()
    {
        return mainGameStartSceneName;
    }
    /// <summary>
    /// 在对象实例化后在首个游戏帧前被调用。
    /// </summary>
    void Awake()
    {
        // Only the first instance becomes Instance, so the launch counter is incremented once
        // while that instance lives.
        if (Instance == null)
        {
            Instance = this;
            // LaunchTimes is incremented before Start reads it, so a value of 1 in Start means the
            // very first launch.
            GameInfo.LaunchTimes++;
            OnGameWillLaunch();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A duplicate removes its whole GameObject, including any other components on it.
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// 在对象被删除前被调用。
    /// </summary>
    void OnDestroy()
    {
        // Only the owning instance clears Instance, so destroying a duplicate leaves the singleton
        // in place.
        if(Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 在脚本启动时调用。
    /// </summary>
    void Start()
    {
        // Duplicates skip all launch bookkeeping.
        if(Instance == this)
        {
            // On the first launch both dates are set to now, so the day gap below is 0 and both
            // day counters stay at 1.
            if (GameInfo.LaunchTimes == 1)
            {
                //首次启动
                GameInfo.FirstLaunchDateTime = DateTime.Now;
                GameInfo.LastLaunchDateTime = DateTime.Now;
                GameInfo.TotalLaunchedDays = 1;
                GameInfo.ContinuousLaunchedDays = 1;
                OnFirstLaunch();
            }

            // Compares calendar dates only. A last launch at 23:50 and a launch now at 00:10 the
            // next day give a gap of one day.
            TimeSpan lastLaunchDays = DateTime.Now.Date - GameInfo.LastLaunchDateTime.Date;
            // A second launch on the same day changes neither counter.
            if (lastLaunchDays >= TimeSpan.FromDays(1))
            {
                GameInfo.TotalLaunchedDays++;
                // A gap of two or more days adds to the total and starts the continuous count anew.
                if (lastLaunchDays < TimeSpan.FromDays(2))
                {
                    GameInfo.ContinuousLaunchedDays++;
                }
                else
                {
                    GameInfo.ContinuousLaunchedDays = 1;
                }
            }
            // Written after the gap is computed; storing it earlier would make the gap always
            // zero.
            GameInfo.LastLaunchDateTime = DateTime.Now;

            OnGameDidLaunch();
            // When AppEntry.StartByAppEntryScene is true, this object does not send the message
            // itself, so OnMainGameSceneStarted runs only if something else sends it.
            if (!AppEntry.StartByAppEntryScene)
            {
                // SendMessage calls MainGameSceneStarted on every component of this GameObject
                // that defines it, this one included.
                SendMessage("MainGameSceneStarted");
            }
        }
    }

    /// <summary>
    /// 开始场景已开始的消息响应方法。
    /// </summary>
    void MainGameSceneStarted()
    {
        // The flag limits the hook to one call per instance, even if the message arrives
        // repeatedly.
        if(!isOnMainGameSceneStartedCalled)
        {
            isOnMainGameSceneStartedCalled = true;
            OnMainGameSceneStarted();
        }
    }
    #region 继承方法
    /// <summary>
    /// 首次启动时调用。
    /// </summary>
    protected virtual void OnFirstLaunch()
    {
    }
    /// <summary>
    /// 游戏已启动时调用。
    /// </summary>
    protected virtual void OnGameDidLaunch()
    {
    }
    /// <summary>
    /// 游戏启动前调用。
    /// </summary>
    protected virtual void OnGameWillLaunch()
    {
    }
    /// <summary>
    /// 主游戏场景已启动时调用此方法。
    /// </summary>
    protected virtual void OnMainGameSceneStarted()
    {
    }
    #endregion
}
