/*
 * Ping-pongs the scale between scaleEnd and scaleStart with DOTween while duration is positive,
 * going toward scaleEnd first. direction 0 blocks new tweens while one runs, and onComplete picks
 * the next leg.
 */
using DG.Tweening;
using UnityEngine;

public class ReverseScaler : MonoBehaviour
{
    public float duration;
    public Vector3 scaleStart;
    public Vector3 scaleEnd;

    int direction = -1;

    void Update()
    {
        if (duration > 0f)
        {
            if (direction == 1)
            {
                direction = 0;
                transform.DOScale(scaleStart, duration).onComplete = () => { direction = -1; };
            }
            else if (direction == -1)
            {
                direction = 0;
                transform.DOScale(scaleEnd, duration).onComplete = () => { direction = 1; };
            }
        }
    }
}
