/*
 * Tweens the object back and forth between two local positions with DOTween, starting the next leg
 * when the previous one completes.
 */
using DG.Tweening;
using UnityEngine;

public class ReverseFloater : MonoBehaviour
{
    /// <summary>
    /// 1 means the next leg goes to postionStart, -1 means it goes to positionEnd, and 0 means a
    /// tween is running.
    /// </summary>
    private int direction = -1;
    public float duration;
    public Vector3 postionStart;
    public Vector3 positionEnd;

    public bool autoReverse;

    void OnEnable()
    {
        if (autoReverse)
        {
            // Each enable flips direction, so with autoReverse the first leg goes to postionStart
            // instead of positionEnd.
            SetReverse();
        }
    }

    public void SetReverse()
    {
        // While a tween runs, direction is 0, so flipping it then has no effect.
        direction *= -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (duration > 0)
        {
            if (direction == 1)
            {
                direction = 0;
                transform.DOLocalMove(postionStart, duration).onComplete += () =>
                {
                    direction = -1;
                };
            }
            else if (direction == -1)
            {
                direction = 0;
                transform.DOLocalMove(positionEnd, duration).onComplete += () =>
                {
                    direction = 1;
                };
            }
        }
    }
}
