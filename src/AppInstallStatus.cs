using UnityEngine;

public class AppInstallStatus
{
    public static bool IsIOSAppInstalled(string urlScheme) {
        // A null or empty scheme returns false without calling IOSStoreKit.
        if (string.IsNullOrEmpty(urlScheme)) {
            return false;
        }
        return IOSStoreKit.CanOpenAppUrlScheme (urlScheme);
    }

    public static bool IsAndroidAppInstalled(string packageId) {
        return AndroidMarketHelper.IsAndroidAppInstalled (packageId);
    }
}
public class AndroidMarketHelper
{
    public static bool IsAndroidAppInstalled(string packageId) {
		// A null or empty id returns false before any JNI call is made.
		if (string.IsNullOrEmpty (packageId)) {
			return false;
		}
		AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject activity = jclass.GetStatic<AndroidJavaObject>("currentActivity"); 
		AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"); 
		// Flags 0 asks Android for the plain package list; each entry's packageName field is
		// compared by exact string match, and the first match returns true.
		AndroidJavaObject appList= packageManager.Call<AndroidJavaObject>("getInstalledPackages",0);
		for (int j = 0; j < appList.Call<int>("size"); j++) {
			AndroidJavaObject appPackage = appList.Call<AndroidJavaObject> ("get", j);
			string packageName = appPackage.Get<string> ("packageName");
			if (packageName == packageId) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 打开指定包名的应用，需要添加查询包名<queries>xxx</queries>
	/// </summary>
	/// <returns><c>true</c>, if package was opened, <c>false</c> otherwise.</returns>
	/// <param name="pkgName">应用包名</param>
	public static bool OpenPackage(string pkgName){
        // The launch is tried only when the install scan finds the package, so a package missing
        // from that list returns false even if it has a launch intent.
        if (IsAndroidAppInstalled(pkgName)){
            using (AndroidJavaClass jclass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject activity = jclass.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject> ("getPackageManager")) {
                        using (AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", pkgName)) {
                            // getLaunchIntentForPackage gives null when the package has no
                            // launcher activity; the using blocks then close and the method falls
                            // through to false.
                            if (launchIntent != null) {
                                 activity.Call("startActivity", launchIntent);
                                return true;
                            }
                        }
                    }
                }
            }
        }
		return false;
	}
    public static void ShowAppProductDetailPage(){
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
        AndroidJavaObject activity = jclass.GetStatic<AndroidJavaObject>("currentActivity"); 
        // Uses the running app's own package name, so this opens the store page of this app.
        string pkgName = activity.Call<string> ("getPackageName");
        ShowAppProductDetailPageWithPackageName (pkgName);
    }
    public static void ShowAppProductDetailPageWithPackageName(string pkgName){
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
        AndroidJavaObject activity = jclass.GetStatic<AndroidJavaObject>("currentActivity"); 
        AndroidJavaObject intentObject =new AndroidJavaObject("android.content.Intent");  
        AndroidJavaClass uriClass=new AndroidJavaClass("android.net.Uri");  
        AndroidJavaObject uri=uriClass.CallStatic<AndroidJavaObject>("parse","market://details?id="+pkgName);  
        intentObject.Call<AndroidJavaObject>("setData",uri);     
        activity.Call ("startActivity", intentObject);
    }
}
