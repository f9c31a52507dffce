/*
 * Loads the configured scene synchronously with the chosen LoadSceneMode each time LoadScene is
 * called. Subclasses may override LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickOnLoadScene : MonoBehaviour {
	public string scene;
	public LoadSceneMode mode;

	public virtual void LoadScene() {
		SceneManager.LoadScene (scene, mode);
	}
}
