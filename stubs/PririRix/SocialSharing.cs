// Plain stand-in for the PririRix SocialSharing plug-in (PririRix.SocialSharing): no share sheet here. The
// shared image is saved under Application.persistentDataPath, a SEND intent goes to the emulated Android
// device, and the result is sent back as the plug-in's Android side does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PririRix.SocialSharing
{
    /// <summary>
    /// Opens the system share sheet with a text and an optional image. The result is sent to
    /// OnAndroidShareCompletion on this object as a dictionary with a bool "completed".
    /// </summary>
    public class SocialSharing : MonoBehaviour
    {
        /// <summary>
        /// Captures the screen at the end of this frame (blank: nothing renders pixels here), then shares it.
        /// </summary>
        public void ShareScreenshot(string text)
        {
            StartCoroutine(CaptureAndShare(text));
        }

        IEnumerator CaptureAndShare(string text)
        {
            yield return new WaitForEndOfFrame();
            ShareTexture2D(text, new Texture2D(Screen.width, Screen.height));
        }

        /// <summary>
        /// The image is saved as a PNG under persistentDataPath for the receiving app to read; a
        /// null texture shares the text alone.
        /// </summary>
        public void ShareTexture2D(string text, Texture2D texture)
        {
            string imagePath = null;
            if (texture != null)
            {
                imagePath = Path.Combine(Application.persistentDataPath, "SocialSharingImage.png");
                File.WriteAllBytes(imagePath, texture.EncodeToPNG());
            }
            bool completed = false;
            try
            {
                StartAndroidShare(text, imagePath);
                completed = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            var result = new Dictionary<string, object>();
            result["completed"] = completed;
            gameObject.SendMessage("OnAndroidShareCompletion", result, SendMessageOptions.DontRequireReceiver);
        }

        static void StartAndroidShare(string text, string imagePath)
        {
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            intent.Call("setAction", "android.intent.action.SEND");
            intent.Call("setType", imagePath == null ? "text/plain" : "image/png");
            intent.Call("putExtra", "android.intent.extra.TEXT", text);
            if (imagePath != null)
            {
                AndroidJavaObject uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
                intent.Call("putExtra", "android.intent.extra.STREAM", uri);
            }
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("startActivity", intent);
        }
    }
}
