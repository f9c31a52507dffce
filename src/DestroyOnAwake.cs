/*
 * Destroys its whole GameObject as soon as this component awakes.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour {
    void Awake() {
        Destroy(gameObject);
    }
}
