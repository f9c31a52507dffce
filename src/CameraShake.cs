using UnityEngine;

public class CameraShake : MonoBehaviour {
    [SerializeField]
    private float amplitude = 0.3f;

    private float shakingTime;
    private Vector3 offset;

    /// <summary>
    /// A new shake while one runs lasts until the later of the two ends.
    /// </summary>
    public void PlayShaking(float time) {
        shakingTime = Mathf.Max(shakingTime, time);
    }

    void LateUpdate() {
        if (shakingTime <= 0) {
            return;
        }
        shakingTime -= Time.deltaTime;
        // Only the last frame's offset is taken back, so moves made by others meanwhile are kept
        // and the local position is back where it was once the time is up.
        transform.localPosition -= offset;
        offset = shakingTime > 0 ? Random.insideUnitSphere * amplitude : Vector3.zero;
        transform.localPosition += offset;
    }
}
