/*
 * Adds a click handler to the Button on the same object. The handler plays an effect clip through
 * AudioManager and, when enabled, a Taptic impact with no fallback vibration.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickEffect : MonoBehaviour {


    private UnityEngine.Events.UnityAction onClick;
    public AudioClip effectClip;
    public bool enableTapicImpact;
    public float volume = 1.0f;

    public TapticPlugin.ImpactFeedback impactFeedback;

    void Awake()
    {
        // One delegate is built here so that Start adds and OnDestroy removes the same instance; a
        // fresh lambda would not match and would stay registered.
        onClick = () =>
        {
            if (enableTapicImpact)
                AudioManager.PlayTapticImpact(impactFeedback, false);
            AudioManager.PlayEffect(effectClip,volume);
        };
    }

	// Use this for initialization
	void Start () {
        Button btn = GetComponent<Button>();
        if(btn != null)
            btn.onClick.AddListener(onClick);
	}

    void OnDestroy()
    {
        Button btn = GetComponent<Button>();
        if (btn != null)
            btn.onClick.RemoveListener(onClick);
    }
}
