/*
 * Boots the game from a loading scene: it spawns a game-entry prefab from Resources, instantiates
 * that prefab's preload list (some entries after a delay), and loads the main scene asynchronously
 * with activation held back. Update drives a progress slider. It lets the scene activate only once
 * loading has reached 0.9, the displayed value has climbed to 1 and every preload object has been
 * created.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AppEntry : MonoBehaviour
{

    [SerializeField]
    private string gameEntryPrefabResourceName = "GameEntry";

    /// <summary>
    /// Reads true once any AppEntry has run Awake; the static flag is never set back to false in
    /// this code.
    /// </summary>
    public static bool StartByAppEntryScene
    {
        get
        {
            return startByAppEntryScene;
        }
    }

    #region logic for load prefabs

    private AsyncOperation prog;

    private Slider progressSlider;
    private float nextSceneLoadedProgress;

    private int preInstantiateObjects;
    private int instantiatedObjects;

    private BTGameDelegate gameEntryDelegate;

    private static bool startByAppEntryScene = false;

    void Awake()
    {
        startByAppEntryScene = true;
        // Awake requires a Slider among this object's children, because the next line uses it
        // without a null check.
        progressSlider = GetComponentInChildren<Slider>();
        progressSlider.value = 0;
        // The prefab must carry a BTGameDelegate component, which supplies both the scene name and
        // the preload list used in Start.
        gameEntryDelegate = GameObject.Instantiate(Resources.Load<GameObject>(gameEntryPrefabResourceName)).GetComponent<BTGameDelegate>();
        gameEntryDelegate.gameObject.name = "Game";

    }

    private void StartNetworkTest()
    {
        new Ping("8.8.8.8");
        new WWW("http://www.google.com");
        new WWW("http://www.baidu.com");
    }

    void Start()
    {

        LoadPreloadPrefabs();

        LoadMainGameScene();
    }

    private void LoadMainGameScene()
    {
        prog = SceneManager.LoadSceneAsync(gameEntryDelegate.GetMainGameStartSceneName());
        // completed fires only after activation, which Update allows later, so
        // MainGameSceneStarted reaches the delegate once the scene is live.
        prog.completed += x =>
        {
            gameEntryDelegate.SendMessage("MainGameSceneStarted");
        };
        // With activation off, Unity stops reporting progress at 0.9 and keeps the loaded scene
        // inactive until this flag is set true.
        prog.allowSceneActivation = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (prog != null)
        {
            if (prog.progress < 0.9f)
            {
                nextSceneLoadedProgress = prog.progress;
            }
            else
            {
                // Past 0.9 the shown value grows by 0.3 per second, so the last tenth takes about
                // a third of a second before the gate below can open.
                if (nextSceneLoadedProgress < 1)
                {
                    nextSceneLoadedProgress += 0.1f * Time.deltaTime * 3;
                }
                else if(instantiatedObjects == preInstantiateObjects)
                {
                    // Activation also waits for the delayed preloads. With an empty preload list
                    // both counts are 0, so only the progress gate applies. Disabling the
                    // component stops further Update calls.
                    prog.allowSceneActivation = true;
                    enabled = false;
                }
            }

            SetProgress();
        }
    }

    private void LoadPreloadPrefabs()
    {
        List<BTGameDelegate.PreInstantiateEntry> entries = gameEntryDelegate.GetPreInstantiateEntries();
        // The total is taken before any coroutine starts, so Update compares against the full
        // count even while delayed entries are pending.
        preInstantiateObjects = entries.Count;
        instantiatedObjects = 0;
        foreach (BTGameDelegate.PreInstantiateEntry entry in entries)
        {
            if (entry.delay > 0)
            {
                StartCoroutine(DelayInstantiate(entry.delay,entry.prefab));
            }
            else
            {
                GameObject.Instantiate(entry.prefab);
                IncInstantiatedObjects();
            }
        }
    }

    void IncInstantiatedObjects()
    {
        instantiatedObjects++;
    }

    IEnumerator DelayInstantiate(float delay,GameObject prefab)
    {
        yield return new WaitForSeconds(delay);
        GameObject.Instantiate(prefab);
        IncInstantiatedObjects();
    }

    void SetProgress()
    {
        if (progressSlider != null)
        {
            // Each frame the slider covers 60% of the remaining gap; for example, moving from 0
            // toward 0.5 it shows 0.3 and then 0.42.
            progressSlider.value = Mathf.Lerp(progressSlider.value, nextSceneLoadedProgress, 0.6f);
        }
    }

    #endregion
}
