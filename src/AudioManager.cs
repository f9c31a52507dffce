/*
 * Keeps one persistent audio object that plays looping background music on one AudioSource and
 * sound effects on a growing pool of AudioSources. Music volume, sound volume and vibration
 * settings are cached in static fields and stored in PlayerPrefs. Getters load a setting on first
 * read, while setters push it to the live sources, save it and refresh every SoundButton. Init
 * must run before any setter, effect or music call, since they all reach the sources through
 * Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Call this method will create and init the AudioMananger
    /// </summary>
    public static void Init()
    {
        // A second call only logs, so the object and pool are created once for as long as Instance
        // stays set.
        if (Instance == null)
        {
            //new GameObject that with the manager
            Instance = new GameObject("AudioManager", new System.Type[] { typeof(AudioManager) }).GetComponent<AudioManager>();

            //init the effect player pool;
            Instance.effectPlayerPool = new List<AudioSource>();


            //set it don't destroy on load;
            GameObject.DontDestroyOnLoad(Instance.gameObject);

            Debug.Log("AudioManager Inited");
        }
        else
        {
            Debug.Log("AudioManager Was Inited");
        }
    }

    public static void EnableAllAudioEffects()
    {
        // Goes through the setters, so music playback is asked to start and the saved values and
        // buttons update as well.
        MusicVolume = 1.0f;
        SoundVolume = 1.0f;
        IsVibrationOn = true;
    }

    #region Main Logic

    void OnDestroy()
    {
        //if this instance is destroying, you need to clear the sigleton pointer;
        if (Instance == this)
        {
            Instance = null;
        }
    }

    //singleton part
    public static AudioManager Instance { get; private set; }

    private List<AudioSource> effectPlayerPool;
    #endregion

    #region Bgm Player part

    AudioSource _bgmPlayer;

    AudioSource bgmPlayer
    {
        get
        {
            // Created lazily on the manager's own object and kept out of the effect pool, so
            // effect reuse never takes the music source.
            if (_bgmPlayer == null)
            {
                _bgmPlayer = gameObject.AddComponent<AudioSource>();
                _bgmPlayer.playOnAwake = false;
            }
            return _bgmPlayer;
        }
    }

    #endregion

    #region Effect Player Pool Part

    /// <summary>
    /// get an enable audiosource for playing an audio clip;
    /// </summary>
    /// <returns>A Player Instance</returns>
    AudioSource GetEffectPlayerInstance()
    {
        // Returns the first idle source. When all sources are busy, a new one is added and kept,
        // so the pool grows to the largest number of overlapping effects and never shrinks; three
        // overlapping effects leave three sources.
        for (int i = 0; i < effectPlayerPool.Count; i++)
        {
            if (!effectPlayerPool[i].isPlaying)
            {
                return effectPlayerPool[i];
            }
        }
        AudioSource newPlayer = Instance.gameObject.AddComponent<AudioSource>();
        newPlayer.playOnAwake = false;
        Instance.effectPlayerPool.Add(newPlayer);

        return newPlayer;
    }

    #endregion

    #region Common Controlling

    /// <summary>
    /// Cached settings values; negative means not loaded yet;
    /// </summary>
    static float cachedMusicVolume = -1;
    static float cachedSoundVolume = -1;
    static int cachedVibrationEnabled = -1;

    public static float MusicVolume
    {
        get
        {

            // The PlayerPrefs default is 0, so on a first launch music reads as off and PlayBGM
            // does nothing until the volume is set above 0, for example by EnableAllAudioEffects.
            if (cachedMusicVolume < 0)
            {
                cachedMusicVolume = PlayerPrefs.GetFloat(PlayerSetting.GetPlayerSettingKey("MusicVoice"), 0);
            }
            return cachedMusicVolume;
        }
        set
        {
            cachedMusicVolume = value;
            // The raw setting goes onto the music source here, while PlayBGM later scales it by
            // its own volume argument.
            Instance.bgmPlayer.volume = value;
            // Zero or below stops the music; any positive value starts the source again if it is
            // not playing, using the clip it last held.
            if (value <= 0.0f)
            {
                Instance.bgmPlayer.Stop();
            }
            else
            {
                if (!Instance.bgmPlayer.isPlaying)
                {
                    Instance.bgmPlayer.Play();
                }
            }
            PlayerPrefs.SetFloat(PlayerSetting.GetPlayerSettingKey("MusicVoice"), value);
            SoundButton.UpdateManagedSoundButtons();
        }
    }

    public static float SoundVolume
    {
        get
        {

            if (cachedSoundVolume < 0)
            {
                cachedSoundVolume = PlayerPrefs.GetFloat(PlayerSetting.GetPlayerSettingKey("SoundVoice"), 0);
            }
            return cachedSoundVolume;
        }
        set
        {
            cachedSoundVolume = value;
            PlayerPrefs.SetFloat(PlayerSetting.GetPlayerSettingKey("SoundVoice"), value);
            // Zero stops every pooled effect at once. PlayEffect later resets a source's volume to
            // 1 and applies the setting through PlayOneShot's scale instead.
            foreach (AudioSource playerInstance in Instance.effectPlayerPool)
            {
                playerInstance.volume = value;
                if (value <= 0.0f)
                {
                    playerInstance.Stop();
                }
            }

            SoundButton.UpdateManagedSoundButtons();
        }
    }

    public static bool IsVibrationOn
    {
        get
        {
            if (cachedVibrationEnabled < 0)
            {
                // Stored as an int, 1 for on and 0 for off; the default of 0 means vibration
                // starts off.
                cachedVibrationEnabled = PlayerPrefs.GetInt(PlayerSetting.GetPlayerSettingKey("VibrationEnabled"), 0);
            }
            return cachedVibrationEnabled > 0;
        }
        set
        {
            cachedVibrationEnabled = (value ? 1 : 0);
            PlayerPrefs.SetInt(PlayerSetting.GetPlayerSettingKey("VibrationEnabled"), cachedVibrationEnabled);
            SoundButton.UpdateManagedSoundButtons();
        }
    }

    public static bool IsSoundOn
    {
        get
        {
            return SoundVolume > 0.0f;
        }
    }

    public static bool IsMusicOn
    {
        get
        {
            return MusicVolume > 0.0f;
        }
    }

    public static void ToggleMusic()
    {
        // Toggles only between 0 and 1, so a partial volume such as 0.4 becomes 0 when turned off
        // and 1 when turned back on.
        MusicVolume = IsMusicOn ? 0.0f : 1.0f;
    }

    public static void ToggleSound()
    {
        SoundVolume = IsSoundOn ? 0.0f : 1.0f;
    }

    public static void ToggleVibration()
    {
        IsVibrationOn = !IsVibrationOn;
    }

    public static void PlayVibration()
    {
        if (IsVibrationOn)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Without Taptic support it falls back to Handheld.Vibrate unless vibrationIfNotSupport is
    /// false; nothing happens at all when vibration is off.
    /// </summary>
    public static void PlayTapticImpact(TapticPlugin.ImpactFeedback feedback = TapticPlugin.ImpactFeedback.Heavy, bool vibrationIfNotSupport = true)
    {
        if (IsVibrationOn)
        {
            if (TapticPlugin.TapticManager.IsSupport())
            {
                TapticPlugin.TapticManager.Impact(feedback);
            }
            else
            {
                if (vibrationIfNotSupport)
                    Handheld.Vibrate();
            }
        }
    }

    public static void PlayTapticNotification(TapticPlugin.NotificationFeedback feedback)
    {
        // Unlike PlayTapticImpact, notification and selection feedback have no fallback vibration.
        if (IsVibrationOn && TapticPlugin.TapticManager.IsSupport())
        {
            TapticPlugin.TapticManager.Notification(feedback);
        }

    }

    public static void PlayTapticSelection()
    {
        if (IsVibrationOn && TapticPlugin.TapticManager.IsSupport())
        {
            TapticPlugin.TapticManager.Selection();
        }
    }

    public static bool IsSupportTaptic
    {
        get
        {
            return TapticPlugin.TapticManager.IsSupport();
        }
    }
    #endregion

    #region Sound Effect Controlling


    /// <summary>
    /// Play the audio source sound;
    /// </summary>
    /// <param name="audioSource"></param>
    public static void PlayEffect(AudioSource audioSource)
    {
        // A source with no clip or zero volume is skipped; otherwise its clip and volume are
        // played through the pool, not on that source.
        if (audioSource == null || audioSource.clip == null || audioSource.volume == 0) return;

        PlayEffect(audioSource.clip, audioSource.volume);
    }

    public static void PlayEffect(AudioClip effectClip, float volume = 1.0f)
    {
        if (effectClip == null) return;
        //if game was set not to play the audio, just return this method;
        float soundVolume = SoundVolume;
        // Sound volume is read once; zero or less skips playback entirely.
        if (soundVolume > 0)
        {
            try
            {
                //aquire the player;
                AudioSource player = Instance.GetEffectPlayerInstance();
                // The source volume is reset to 1 because the SoundVolume setter may have left it
                // at 0. The real level is soundVolume times volume; for example, 0.5 times 0.8
                // gives 0.4.
                player.volume = 1;
                player.mute = false;
                player.PlayOneShot(effectClip, soundVolume * volume);
            }
            catch (System.Exception e)
            {
                // Failures, such as a null Instance before Init, are logged and the effect is
                // dropped.
                Debug.LogException(e);
            }
        }
    }

    static void PlaySoundInterval(AudioSource audioSource,float fromSeconds,float toSeconds)
    {
        audioSource.time = fromSeconds;
        audioSource.Play();
        // Seeks to fromSeconds and schedules the stop on the DSP clock relative to now, so a range
        // from 1.5 to 2.0 plays half a second.
        audioSource.SetScheduledEndTime(AudioSettings.dspTime + (toSeconds - fromSeconds));
    }

    public static void PlayEffectWithRange(AudioClip effectClip,float startTime,float endTime, float volume = 1.0f)
    {
        if (effectClip == null) return;
        //if game was set not to play the audio, just return this method;
        float soundVolume = SoundVolume;
        if (soundVolume > 0)
        {
            try
            {
                //aquire the player;
                AudioSource player = Instance.GetEffectPlayerInstance();
                // Unlike PlayEffect, this assigns the clip and sets the source volume. The source
                // therefore stays busy until the scheduled end and is not handed out again
                // meanwhile.
                player.volume = volume * soundVolume;
                player.mute = false;
                player.clip = effectClip;
                PlaySoundInterval(player, startTime,endTime);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static void PlayEffect(BTAMAudioClip audioClip)
    {
        // Plays only the part of rawClip between startTime and endTime, at the clip's own volume.
        PlayEffectWithRange(audioClip.rawClip, audioClip.startTime, audioClip.endTime, audioClip.volume);
    }

    #endregion

    #region Play BGM Routine

    /// <summary>
    /// Name of the clip last started; PlayBGM compares names, not clip objects.
    /// </summary>
    static string playingBGMName;

    public static void PlayBGM(AudioSource bgm)
    {
        if (bgm == null || bgm.clip == null || bgm.volume == 0)
            return;
        PlayBGM(bgm.clip,bgm.volume);
    }

    public static void PlayBGM(AudioClip bgm, float volume = 1.0f)
    {
        if (IsMusicOn && bgm != null)
        {
            Instance.bgmPlayer.loop = true;
            Instance.bgmPlayer.mute = false;
            Instance.bgmPlayer.volume = MusicVolume * volume;
            // A call with the clip already playing only updates loop, mute and volume, so
            // repeating PlayBGM with the same clip keeps the track running without a restart. Two
            // different clips that share a name will not switch.
            if (!Instance.bgmPlayer.isPlaying || string.IsNullOrEmpty(playingBGMName) || playingBGMName != bgm.name)
            {
                Instance.bgmPlayer.clip = bgm;
                playingBGMName = bgm.name;
                Instance.bgmPlayer.Play();
            }
        }
    }

    /// <summary>
    /// Mute keeps the track running silently, so UnmuteBGM continues from the current point, while
    /// StopBGM halts playback.
    /// </summary>
    public static void MuteBGM()
    {
        Instance.bgmPlayer.mute = true;
    }

    public static void UnmuteBGM()
    {
        Instance.bgmPlayer.mute = false;
    }

    public static void StopBGM()
    {
        if (Instance.bgmPlayer.isPlaying)
        {
            Instance.bgmPlayer.Stop();
        }
    }

    public static void ResumeBGM()
    {
        // Plays the last assigned clip again when nothing is playing; this path does not check
        // IsMusicOn.
        if (!Instance.bgmPlayer.isPlaying && Instance.bgmPlayer.clip != null)
        {
            Instance.bgmPlayer.Play();
        }
    }


    #endregion
}
