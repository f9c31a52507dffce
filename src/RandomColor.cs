/*
 * Keeps a renderer's color drifting. Each tween fades the material's colorKey property toward
 * targetColor over colorSwitchDuration, and its completion picks the next target from colors and
 * clears switchingColor, so Update starts at most one tween at a time.
 */
using DG.Tweening;
using UnityEngine;

public class RandomColor : MonoBehaviour
{
    public Color[] colors;
    [SerializeField]
    private float colorSwitchDuration = 5.0f;
    [SerializeField]
    private string colorKey = "_Color";
    [SerializeField]
    private Renderer mainRenderer;

    private Color targetColor;
    private bool switchingColor;

    void Start()
    {
        // Gives this renderer its own material copy, so the color tweens change only this object.
        mainRenderer.material = new Material(mainRenderer.material);
    }
    void Update()
    {
        UpdateColor();
    }

    void UpdateColor()
    {
        if (!switchingColor)
        {
            switchingColor = true;

            mainRenderer.material.DOColor(targetColor, colorKey, colorSwitchDuration)
                .onComplete = delegate
                {
                    targetColor = colors[this.RandomRange(0, colors.Length)];
                    switchingColor = false;
                };
        }
    }
}
