/*
 * Thin wrappers over MobileNativePopups.OpenAlertDialog for one-, two- and three-button native
 * dialogs. The one-button form wraps onCancel in a lambda with a null-conditional invoke, so a
 * null callback is passed on as a delegate that does nothing.
 */
using System;
using TheNextFlow.UnityPlugins;

public class BTAlertHelper
{
    public static void OpenAlertDialog(string title, string message, string cancel, Action onCancel)
    {
        MobileNativePopups.OpenAlertDialog(title, message, cancel, () => { onCancel?.Invoke(); });
    }

    public static void OpenAlertDialog(string title, string message, string ok, string cancel, Action onOk, Action onCancel)
    {
        MobileNativePopups.OpenAlertDialog(title, message, ok, cancel, onOk, onCancel);
    }

    public static void OpenAlertDialog(string title, string message, string ok, string neutral, string cancel, Action onOk, Action onNeutral, Action onCancel)
    {
        MobileNativePopups.OpenAlertDialog(title, message, ok, neutral, cancel, onOk, onNeutral, onCancel);
    }
}
