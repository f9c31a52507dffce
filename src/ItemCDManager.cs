/*
 * Keeps a set of cooldown processors whose start and end times are wall-clock UTC ticks, saves
 * each one to PlayerPrefs under a per-player key, and finishes them from a throttled Update. The
 * first instance becomes the singleton that survives scene loads, and it restores every
 * processor's saved state in Awake. A cooldown started before the app closed therefore resumes
 * after relaunch, or finishes on the first check. StartItemCD and ResetCDFinishedTime change a
 * processor and save it at once. CDRunning runs every TimerInterval seconds, fires
 * OnProcessTicking or OnProcessFinished, and saves on finish. The generic lookups act on
 * processors in processorList that are of type T.
 */
using System;
using UnityEngine;

public class ItemCDManager : MonoBehaviour
{
    public static ItemCDManager Instance { get; private set; }
    public ItemCDProcessor[] processorList;

    /// <summary>
    /// Seconds accumulated since the last CDRunning call.
    /// </summary>
    private float timer;
    public float TimerInterval = 0.2f;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            LoadItemProcessors();
        }
        else
        {
            // Destroy is deferred, and the duplicate's OnDestroy leaves Instance alone because
            // Instance is not that object.
            Destroy(gameObject);
            Debug.Log("New Instance Of ItemCDManager Was Destroyed");
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Returns the first processor of type T, or null when none matches.
    /// </summary>
    public T GetProcessor<T>() where T : ItemCDProcessor
    {
        foreach (ItemCDProcessor processor in processorList)
        {
            if (processor is T) return (T)processor;
        }
        return null;
    }

    private string GetItemCDKey(string processorId)
    {
        return PlayerSetting.GetPlayerSettingKey("CDProcessor_" + processorId);
    }

    public bool ResetCDFinishedTime<T>(TimeSpan cdTimespan)
    {
        for(int i =0;i<processorList.Length;i++)
        {
            var processor = processorList[i];
            if (processor is T)
            {
                // Acts on the first T processor whether it is ticking or not. A 60 s cooldown that
                // started 20 s ago and is reset to 30 s has 10 s left.
                processor.EndTicks = processor.StartTicks + cdTimespan.Ticks;
                StoreItemCD(processor);
                return true;
            }
        }
        return false;
    }

    public bool IsItemOnCDTicking<T>()
    {
        for (int i = 0; i < processorList.Length; i++)
        {
            var processor = processorList[i];
            if (processor is T)
            {
                return processor.Ticking;
            }
        }
        return false;
    }


    private void LoadItemProcessors()
    {
        foreach(var processor in processorList)
        {
            LoadItemCD(processor);
        }
    }

    /// <summary>
    /// A missing or empty saved string leaves the processor's inspector values untouched. Otherwise
    /// the JSON overwrites the matching serialized fields in place.
    /// </summary>
    private bool LoadItemCD<T>(T processor)where T: ItemCDProcessor
    {
        string key = GetItemCDKey(processor.GetProcessorId());
        string json = PlayerPrefs.GetString(key, null);
        if(string.IsNullOrEmpty(json))
        {
            return false;
        }
        JsonUtility.FromJsonOverwrite(json, processor);
        return true;
    }

    private void StoreItemCD(ItemCDProcessor processor)
    {
        string key = GetItemCDKey(processor.GetProcessorId());
        string json = BTJsonUtil.Serialize(processor, true);
        PlayerPrefs.SetString(key, json);
        PlayerPrefs.Save();
    }


    public bool StartItemCD<T>(TimeSpan cdTimespan)
    {
        for (int i = 0; i < processorList.Length; i++)
        {
            var processor = processorList[i];
            // A T processor that is already ticking is skipped, so the search moves on to the next
            // T processor and returns false if every one is running.
            if (processor is T && !processor.Ticking)
            {
                var ticks = DateTime.UtcNow.Ticks;
                processor.StartTicks = ticks;
                // Both values are DateTime ticks of 100 ns, so a 30 s span adds 300,000,000.
                processor.EndTicks = ticks + cdTimespan.Ticks;
                processor.Ticking = true;
                StoreItemCD(processor);
                return true;
            }
        }
        return false;
    }

    private void CDRunning()
    {
        var now = DateTime.UtcNow.Ticks;
        for(int i =0;i<processorList.Length;i++)
        {
            var processor = processorList[i];
            if (processor.Ticking)
            {
                if(now >= processor.EndTicks)
                {
                    processor.Ticking = false;
                    processor.OnProcessFinished();
                    StoreItemCD(processor);
                }
                else
                {
                    processor.OnProcessTicking();
                }
            }
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= TimerInterval)
        {
            // Resetting to zero drops the overshoot. With 0.15 s frames the check fires at 0.30 s
            // and then at 0.60 s, every second frame.
            timer = 0;
            CDRunning();
        }
    }
}
