/*
 * Shows or hides on/off buttons for sound, music and vibration according to AudioManager settings,
 * and toggles the matching setting when clicked. Each awakened button joins a static list, and
 * AudioManager's setters call UpdateManagedSoundButtons so the whole list refreshes after every
 * change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;



public class SoundButton : MonoBehaviour {
    public enum SoundButtonType
    {
        SoundOn,
        SoundOff,
        MusicOn,
        MusicOff,
        VibrationOn,
        VibrationOff
    }

    public SoundButtonType type;

    static List<SoundButton> managedSoundButtons = new List<SoundButton>();

    public static void UpdateManagedSoundButtons()
    {
        foreach (SoundButton btn in managedSoundButtons)
        {
            btn.UpdateButton();
        }
    }

    void Awake()
    {
        // Awake runs only when the object is first active, so a button that starts inactive joins
        // the list only once it is first enabled; a Button component is required.
        managedSoundButtons.Add(this);
        GetComponent<Button>().onClick.AddListener(onClickSoundButton);
    }

    void Start()
    {
        UpdateButton();
    }

    void OnDestroy()
    {
        managedSoundButtons.Remove(this);
    }

    void UpdateButton()
    {
        // Each On/Off pair shows exactly one member: with music on, MusicOn is active and MusicOff
        // hidden, and a toggle swaps them.
        switch (type)
        {
            case SoundButtonType.SoundOff:
                gameObject.SetActive(!AudioManager.IsSoundOn);
                break;
            case SoundButtonType.SoundOn:
                gameObject.SetActive(AudioManager.IsSoundOn);
                break;
            case SoundButtonType.MusicOff:
                gameObject.SetActive(!AudioManager.IsMusicOn);
                break;
            case SoundButtonType.MusicOn:
                gameObject.SetActive(AudioManager.IsMusicOn);
                break;
            case SoundButtonType.VibrationOff:
                gameObject.SetActive(!AudioManager.IsVibrationOn);
                break;
            case SoundButtonType.VibrationOn:
                gameObject.SetActive(AudioManager.IsVibrationOn);
                break;
            default:
                break;
        }
    }

    void onClickSoundButton()
    {
        // Both buttons of a pair toggle the same setting. The setters use AudioManager.Instance,
        // so AudioManager.Init must have run first.
        if (type == SoundButtonType.SoundOn || type == SoundButtonType.SoundOff)
        {
            AudioManager.ToggleSound();
        }
        else if (type == SoundButtonType.MusicOn || type == SoundButtonType.MusicOff)
        {
            AudioManager.ToggleMusic();
        }
        else if (type == SoundButtonType.VibrationOn || type == SoundButtonType.VibrationOff)
        {
            AudioManager.ToggleVibration();
        }
    }
}
