/*
 * Creates one BTAds GameObject on demand and keeps it across scene loads. It raises a tick event
 * once a second for subscribers and opens video ads through whichever IBTAdsProvider is assigned
 * to VideoAdsProvider.
 */
using System;
using UnityEngine;

public class BTAds : MonoBehaviour
{
    public static BTAds Instance { private set; get; }

    public delegate void OnOneSecTickingEvent();
    public event OnOneSecTickingEvent OnOneSecTicking;

    public IBTAdsProvider VideoAdsProvider;

    private BTAds()
    {

    }
    /// <summary>
    /// Later calls only log that the object exists. The first call creates it and keeps it alive
    /// across scene loads.
    /// </summary>
    public static void InitBTAds()
    {
        if (Instance == null)
        {
            var go = new GameObject("BTAds", typeof(BTAds));
            Instance = go.GetComponent<BTAds>();
            UnityEngine.Object.DontDestroyOnLoad(Instance.gameObject);
            Debug.Log("BTAds Has Been Inited");
        }
        else
        {
            Debug.Log("BTAds Existed");
        }
    }

    private void Start()
    {
        // The first tick fires immediately, then once every second.
        InvokeRepeating("OnTicking", 0f, 1f);
    }

    void OnTicking()
    {
        if (OnOneSecTicking != null)
        {
            // Exceptions are logged so the repeating timer keeps going, but a throwing handler
            // skips the handlers after it for that tick.
            try
            {
                OnOneSecTicking();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// VideoAdsProvider must be set, because BTAdsVideoAd throws on a null provider. Each call
    /// builds a new ad object and tries to present it.
    /// </summary>
    public BTAdsVideoAd ShowVideoAd(string placementId)
    {
        var videoAd = new BTAdsVideoAd(VideoAdsProvider, placementId);
        videoAd.ShowVideoAd();
        return videoAd;
    }
}
