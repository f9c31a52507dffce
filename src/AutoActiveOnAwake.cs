/*
 * Activates every listed GameObject when this component awakes. A null array is skipped.
 */
using UnityEngine;

public class AutoActiveOnAwake : MonoBehaviour {
    public GameObject[] gameObjects;
    private void Awake()
    {
        if (gameObjects != null) {
            foreach (var obj in gameObjects) {
                obj.SetActive(true);
            }
        }
    }
}
