/*
 * Requests a list of Android permissions once per process, on the first Start of any instance,
 * through static calls on a Java bridge class.
 */
using UnityEngine;

public class RequestAndroidPermission : MonoBehaviour
{
    private static bool requested = false;
    public string[] permissions;

    // Use this for initialization
    void Start()
    {
        if (requested)
            return;

        requested = true;
        
        // Only the first permission's status is checked. If it is granted, nothing is requested,
        // even if later permissions are not granted.
        if (permissions != null && permissions.Length > 0 && !IsPermissionGranted(permissions[0]))
        {
            RequestPermissions(permissions);
        }
    }

    /// <summary>
    /// Creates a new AndroidJavaClass on every access, which the caller disposes. It needs the
    /// bridge class in the Android build.
    /// </summary>
    static AndroidJavaClass BridgeClass {
        get {
            return new AndroidJavaClass("cn.lanlerio.reqpermission.RequestPermissionBridge");
        }
    }

    static bool IsPermissionGranted(string permission)
    {
        // The using block disposes the Java class reference made by BridgeClass.
        using (AndroidJavaClass bridge = BridgeClass)
        {
            return bridge.CallStatic<bool>("isPermissionGranted", permission);
        }
    }

    public static void RequestPermissions(string[] permissions)
    {
        try
        {
            using (AndroidJavaClass bridge = BridgeClass)
            {
                // Exceptions from this Java call are logged rather than thrown, so a failed
                // request does not stop the caller.
                bridge.CallStatic("RequestPermissions", permissions);
            }
        }
        catch(System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void RequestPermission(string permission)
    {
        // Wraps one permission in an array for the same bridge call.
        RequestPermissions(new string[]{ permission });
    }
}
