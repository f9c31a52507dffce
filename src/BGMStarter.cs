/*
 * Starts a background music clip through AudioManager when the object starts, optionally after
 * delay seconds; when no clip is set, nothing plays.
 */
using UnityEngine;

public class BGMStarter : MonoBehaviour {

    public AudioClip bgmClip;
    public float delay = 0;
    public float volume = 1.0f;

    void Start()
    {
        StartBGMWithAudioManager();
    }

    void StartBGMWithAudioManager(AudioClip audioClip = null)
    {
        // A clip passed in replaces the one set on the component.
        if (audioClip != null)
            bgmClip = audioClip;
        if (bgmClip == null)
            return;
        if (delay > 0f)
        {
            this.DelayInvoke(delay, () =>
            {
                AudioManager.PlayBGM(bgmClip,volume);
            });
        }
        else
        {
            AudioManager.PlayBGM(bgmClip,volume);
        }
    }
}
