// Stand-in for the Android device behind Unity's JNI bridge: the UnityPlayer activity, its package manager
// (installed packages: AndroidDevice.InstalledPackages, empty unless a host sets it), Intent, Uri and the
// permission bridge the game names. Started activities are logged and kept in StartedActivities.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static readonly List<string> InstalledPackages = new List<string>();
        // One readable line per started intent: "action=..., data=..., type=..., package=..., <extra>=...".
        public static readonly List<string> StartedActivities = new List<string>();
        // Permissions granted so far: none on a fresh device; a request is answered "allow".
        public static readonly HashSet<string> GrantedPermissions = new HashSet<string>();

        const string Activity = "com.unity3d.player.UnityPlayerActivity", PackageManager = "android.content.pm.PackageManager",
            Intent = "android.content.Intent", Uri = "android.net.Uri", JavaList = "java.util.List",
            PermissionBridge = "cn.lanlerio.reqpermission.RequestPermissionBridge";

        static AndroidDevice() { Engine.ResetHook += Clear; }

        public static void Clear()
        {
            InstalledPackages.Clear();
            StartedActivities.Clear();
            GrantedPermissions.Clear();
        }

        static AndroidJavaObject Obj(string className, string field = null, object value = null)
        {
            var o = new AndroidJavaObject(false, className);
            if (field != null) o.fields[field] = value;
            return o;
        }

        static AndroidJavaException Missing(string className, string member)
        {
            return new AndroidJavaException("No emulation for " + className + "." + member);
        }

        // new Intent(), new Intent(action), new Intent(action, uri)
        internal static void New(AndroidJavaObject o, object[] args)
        {
            if (o.className != Intent || args.Length > 2) throw Missing(o.className, "<init>");
            if (args.Length > 0) o.fields["action"] = args[0];
            if (args.Length > 1) o.fields["data"] = args[1];
        }

        internal static object Call(AndroidJavaObject o, string method, object[] a)
        {
            switch (o.className + "." + method)
            {
                case Activity + ".getPackageName": return Application.identifier;
                case Activity + ".getPackageManager": return Obj(PackageManager);
                case Activity + ".startActivity":
                    StartedActivities.Add(Describe((AndroidJavaObject)a[0]));
                    Debug.Log("Android startActivity: " + a[0]);
                    return null;
                case PackageManager + ".getInstalledPackages":
                    return Obj(JavaList, "items", InstalledPackages.ConvertAll(p => Obj("android.content.pm.PackageInfo", "packageName", p)));
                case PackageManager + ".getLaunchIntentForPackage":
                    if (!InstalledPackages.Contains((string)a[0])) return null;
                    AndroidJavaObject launch = Obj(Intent, "action", "android.intent.action.MAIN");
                    launch.fields["package"] = a[0];
                    return launch;
                case JavaList + ".size": return ((List<AndroidJavaObject>)o.fields["items"]).Count;
                case JavaList + ".get": return ((List<AndroidJavaObject>)o.fields["items"])[(int)a[0]];
                case Intent + ".setAction": o.fields["action"] = a[0]; return o;
                case Intent + ".setData": o.fields["data"] = a[0]; return o;
                case Intent + ".setType": o.fields["type"] = a[0]; return o;
                case Intent + ".setPackage": o.fields["package"] = a[0]; return o;
                case Intent + ".putExtra": o.fields[(string)a[0]] = a[1]; return o;
            }
            throw Missing(o.className, method);
        }

        internal static object CallStatic(string className, string method, object[] a)
        {
            switch (className + "." + method)
            {
                case Uri + ".parse": return Obj(Uri, "uri", a[0]);
                case PermissionBridge + ".isPermissionGranted": return GrantedPermissions.Contains((string)a[0]);
                case PermissionBridge + ".RequestPermissions":
                    foreach (object p in a) GrantedPermissions.Add((string)p);
                    Debug.Log("Android permissions requested (granted): " + string.Join(", ", a));
                    return null;
            }
            throw Missing(className, method);
        }

        internal static object GetStatic(string className, string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return Obj(Activity);
            throw Missing(className, field);
        }

        internal static string Describe(AndroidJavaObject o)
        {
            if (o.className == Uri) return (string)o.fields["uri"];
            var parts = new List<string>();
            foreach (var kv in o.fields) parts.Add(kv.Key + "=" + kv.Value);
            return string.Join(", ", parts);
        }
    }
}
