/*
 * Gives the skybox its own material copy and tweens one colour property through a colour list. The
 * index is static, so all instances share it and a new instance starts from the last colour shown.
 */
using DG.Tweening;
using UnityEngine;

public class SkyColorChanger : MonoBehaviour
{
    static int curIndex = 0;

    [SerializeField] Color[] colors = null;
    [SerializeField] string colorName = "_Color2";

    void Awake()
    {
        // The copy keeps colour changes off the shared skybox asset.
        RenderSettings.skybox = new Material(RenderSettings.skybox);
        RenderSettings.skybox.SetColor(colorName, colors[curIndex]);
    }

    public void NextColor(bool random = true)
    {
        
        if (random)
        {
            while (true)
            {
                var newIndex = this.RandomRange(0, colors.Length);
                if (newIndex != curIndex)
                {
                    curIndex = newIndex;
                    break;
                }
            }
        }
        else
        {
            curIndex = (curIndex + 1) % colors.Length;
        }

        RenderSettings.skybox.DOColor(colors[curIndex], colorName, 1);
    }
}
