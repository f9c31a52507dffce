/*
 * Ping-pongs the local rotation between rotationEnd and rotationStart with DOTween while duration
 * is positive. direction is 0 while a tween runs, which blocks Update from starting another, and
 * each tween's onComplete sets -1 or 1 to start the next leg.
 */
using DG.Tweening;
using UnityEngine;

public class ReverseRotator : MonoBehaviour
{
    public float duration;
    public Vector3 rotationStart;
    public Vector3 rotationEnd;

    int direction = -1;

    void Update()
    {
        if (duration > 0f)
        {
            if (direction == 1)
            {
                direction = 0;
                transform.DOLocalRotate(rotationStart, duration).onComplete = () => { direction = -1; };
            }
            else if (direction == -1)
            {
                direction = 0;
                transform.DOLocalRotate(rotationEnd, duration).onComplete = () => { direction = 1; };
            }
        }
    }
}
