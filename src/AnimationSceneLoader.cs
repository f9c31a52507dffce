/*
 * Shows a spinning loading indicator while a scene loads in the background, and holds activation
 * until the load reaches its 0.9 hold point and a set delay has passed. StartLoadScene begins the
 * load and enables the component, so Update runs every frame. Until the hold point, Update reports
 * progress through onSceneLoading. After it, Update fires onSceneLoaded once and lets the scene
 * activate. Awake needs a child named "Indicator" that has an Image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimationSceneLoader : MonoBehaviour {

    /// <summary>
    /// Seconds to wait after the load reaches 0.9 before activation. With 0, activation happens on
    /// the first frame at that point.
    /// </summary>
    public float openSceneAfterDone;

    public delegate void OnSceneLoaded(AnimationSceneLoader loader, string sceneName);
    public delegate void OnSceneLoading(AnimationSceneLoader loader, string sceneName, float progress);


    public event OnSceneLoaded onSceneLoaded;
    public event OnSceneLoading onSceneLoading;

    private Image indicator;

    private AsyncOperation loadingProc;

    private string sceneName;
    private float openSceneTimer;

    private void Awake()
    {
        indicator = transform.Find("Indicator").GetComponent<Image>();
        indicator.gameObject.SetActive(false);
        enabled = false;
    }

    public void StartLoadScene(string sceneName) {
        this.sceneName = sceneName;
        loadingProc = SceneManager.LoadSceneAsync(sceneName);
        // While activation is blocked, Unity stops progress at 0.9, which is why Update tests for
        // >= 0.9.
        loadingProc.allowSceneActivation = false;
        indicator.gameObject.SetActive(true);
        openSceneTimer = 0;
        enabled = true;
    }

    private void Update()
    {
        if (loadingProc != null) {
            indicator.transform.Rotate( Vector3.forward * -10f );
            if (loadingProc.progress >= 0.9f) {
                openSceneTimer += Time.deltaTime;
                if (openSceneTimer >= openSceneAfterDone) {
                    loadingProc.allowSceneActivation = true;
                    // Nulling the operation stops progress reporting. The indicator stays active,
                    // because the component is disabled right after.
                    loadingProc = null;
                    if (onSceneLoaded != null) {
                        onSceneLoaded(this, sceneName);
                    }
                    enabled = false;
                }
            } else {
                if (onSceneLoading != null) {
                    onSceneLoading(this, sceneName, loadingProc.progress);
                }
            }
        } else {
            enabled = false;
            indicator.gameObject.SetActive(false);
        }
    }
}
