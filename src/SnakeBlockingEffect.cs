/*
 * Each frame, follows the parent PlayerMovement's Blocking flag: the particle effect and audio
 * play while blocking and stop otherwise. Sound also needs AudioManager's sound to be on. The
 * OnGameOver message hides this object, ending both.
 */
using UnityEngine;

public class SnakeBlockingEffect : MonoBehaviour {
    ParticleSystem effectPs;

    PlayerMovement playerMovement;
    [SerializeField]
    private AudioSource breakBlockAudioEffect;

    private void Awake() {
        effectPs = GetComponent<ParticleSystem>();
        // Stopped at once so the effect never runs before the first blocking contact.
        effectPs.Stop();
        playerMovement = GetComponentInParent<PlayerMovement>();
    }

    void Update() {
        TryPlayAnimEffect();
        TryPlayAudioEffect();
    }

    private void TryPlayAnimEffect() {
        if (playerMovement.Blocking) {
            // The guards call Play or Stop only when the state has to change.
            if (!effectPs.isPlaying) {
                effectPs.Play();
            }
        }
        else {
            if (!effectPs.isStopped) {
                effectPs.Stop();
            }
        }
    }

    private void TryPlayAudioEffect() {
        if (AudioManager.IsSoundOn && playerMovement.Blocking) {
            // AudioSource.Play restarts the clip, so it is called only when the clip is not
            // already playing, which keeps it from restarting every frame.
            if (!breakBlockAudioEffect.isPlaying) {
                breakBlockAudioEffect.Play();
            }
        }
        else {
            if (breakBlockAudioEffect.isPlaying) {
                breakBlockAudioEffect.Stop();
            }
        }
    }

    void OnGameOver() {
        this.gameObject.SetActive(false);
    }
}
