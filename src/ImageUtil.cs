using System;
using System.Collections;
using UnityEngine;

public class ImageUtil
{
    /// <summary>
    /// Run as a coroutine: waits until the frame is rendered, then hands over a screen-sized
    /// texture (blank: nothing renders pixels here).
    /// </summary>
    public static IEnumerator CreateScreenshotTexture2D(Action<Texture2D> onCaptured)
    {
        yield return new WaitForEndOfFrame();
        var texture = new Texture2D(Screen.width, Screen.height);
        if (onCaptured != null)
        {
            onCaptured(texture);
        }
    }

    /// <summary>
    /// LoadImage resizes the placeholder texture to the image's own size.
    /// </summary>
    public static Texture2D GetTextureFromBytes(byte[] bytes)
    {
        var texture = new Texture2D(1, 1);
        texture.LoadImage(bytes);
        return texture;
    }
}
