/*
 * Ping-pongs its own copy of the renderer's material color between startColor and endColor with
 * DOTween, each leg lasting duration seconds.
 */
using UnityEngine;
using DG.Tweening;

public class BlackBoomAnim : MonoBehaviour
{
    [SerializeField]
    private string matColorName = "_Color";
    [SerializeField]
    private Color startColor;
    [SerializeField]
    private Color endColor;
    public float duration = 0.5f;

    private Renderer boomRenderer;

    /// <summary>
    /// -1 tweens to endColor next, 1 tweens to startColor, and 0 means a tween is running. Starting
    /// at -1 makes the first leg go to endColor.
    /// </summary>
    private int tweening = -1;

    private void Awake()
    {
        this.boomRenderer = this.GetComponent<Renderer>();
        this.boomRenderer.material = new Material(this.boomRenderer.material);
    }

    private void Update()
    {
        if (tweening != 0)
        {
            var color = tweening > 0 ? startColor : endColor;
            int nextTweening = tweening * -1;

            tweening = 0;
            boomRenderer.material.DOColor(color, matColorName, duration).onComplete = () =>
            {
                tweening = nextTweening;
            };
        }
    }
}
