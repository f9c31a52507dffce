// Plain stand-in for the iOS Taptic Engine plug-in (TapticPlugin): no taptic engine here; calls are logged.
using UnityEngine;

namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Medium, Heavy }

    public enum NotificationFeedback { Success, Warning, Error }

    public static class TapticManager
    {
        public static bool IsSupport() { return false; }
        public static void Impact(ImpactFeedback feedback) { Debug.Log("Taptic: impact " + feedback); }
        public static void Notification(NotificationFeedback feedback) { Debug.Log("Taptic: notification " + feedback); }
        public static void Selection() { Debug.Log("Taptic: selection"); }
    }
}
