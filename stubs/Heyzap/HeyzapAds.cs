// Plain stand-in for the Heyzap ads SDK (namespace Heyzap): no ad network here; ads are logged.
// Listeners are called at once: Fetch says "available"; Show says "show", ("incentivized_result_complete", or
// "incentivized_result_incomplete" when the viewer skips), "hide".
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
            Debug.Log("Heyzap: Start " + publisherId + " flags " + options);
        }

        // No ad is ever on screen once Show returns, so Back is never taken by the SDK.
        public static bool OnBackPressed()
        {
            return false;
        }
    }

    // One fetched ad at a time; showing it uses it up.
    internal class HZAdSlot
    {
        public readonly string kind;
        public bool available;
        public bool skipped;
        public System.Action<string, string> listener;

        public HZAdSlot(string kind)
        {
            this.kind = kind;
            Engine.ResetHook += () => { available = false; skipped = false; listener = null; };
        }

        public void Tell(string state)
        {
            Debug.Log("Heyzap: " + kind + " " + state);
            if (listener != null) listener(state, "default");
        }

        public void Fetch()
        {
            available = true;
            Tell("available");
        }

        public void Show(bool incentivized)
        {
            if (!available)
            {
                Debug.Log("Heyzap: " + kind + " show requested but none fetched");
                return;
            }
            available = false;
            Tell("show");
            if (incentivized) Tell(skipped ? "incentivized_result_incomplete" : "incentivized_result_complete");
            Tell("hide");
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static readonly HZAdSlot slot = new HZAdSlot("interstitial");

        public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new System.Action<string, string>(listener); }
        public static void Fetch() { slot.Fetch(); }
        public static bool IsAvailable() { return slot.available; }
        public static void Show() { slot.Show(false); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static readonly HZAdSlot slot = new HZAdSlot("incentivized");

        /// <summary>Set by the host or a test: the viewer closes the videos before their end.</summary>
        public static bool ViewerSkips { set { slot.skipped = value; } }

        public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new System.Action<string, string>(listener); }
        public static void Fetch() { slot.Fetch(); }
        public static bool IsAvailable() { return slot.available; }
        public static void Show() { slot.Show(true); }
    }
}
