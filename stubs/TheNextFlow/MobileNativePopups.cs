// Plain stand-in for TheNextFlow's native popups plug-in (TheNextFlow.UnityPlugins): no native dialog here.
// The dialog is logged and kept pending; the host (console player) or a test picks a button with Choose.
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        static string[] buttons;
        static Action[] actions;

        static MobileNativePopups() { Engine.ResetHook += () => { buttons = null; actions = null; }; }

        /// <summary>Button texts of the pending dialog, or null when none is open.</summary>
        public static string[] PendingButtons
        {
            get { return buttons == null ? null : (string[])buttons.Clone(); }
        }

        public static void OpenAlertDialog(string title, string message, string cancel, Action onCancel)
        {
            Open(title, message, new[] { cancel }, new[] { onCancel });
        }

        public static void OpenAlertDialog(string title, string message, string ok, string cancel, Action onOk, Action onCancel)
        {
            Open(title, message, new[] { ok, cancel }, new[] { onOk, onCancel });
        }

        public static void OpenAlertDialog(string title, string message, string ok, string neutral, string cancel, Action onOk, Action onNeutral, Action onCancel)
        {
            Open(title, message, new[] { ok, neutral, cancel }, new[] { onOk, onNeutral, onCancel });
        }

        /// <summary>Presses the pending dialog's button with that text; false when no dialog or no such button.</summary>
        public static bool Choose(string buttonText)
        {
            int i = buttons == null ? -1 : Array.IndexOf(buttons, buttonText);
            if (i < 0)
            {
                Debug.Log("Native dialog: no button '" + buttonText + "'");
                return false;
            }
            Action action = actions[i];
            buttons = null;
            actions = null;
            Debug.Log("Native dialog: chose '" + buttonText + "'");
            if (action != null) action();
            return true;
        }

        static void Open(string title, string message, string[] texts, Action[] callbacks)
        {
            buttons = texts;
            actions = callbacks;
            Debug.Log("Native dialog: " + title + " | " + message + " | buttons: [" + string.Join("] [", texts) + "]");
        }
    }
}
