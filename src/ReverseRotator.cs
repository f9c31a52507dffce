using DG.Tweening;
using UnityEngine;

public class ReverseRotator : MonoBehaviour
{
    public float duration;
    public Vector3 rotationStart;
    public Vector3 rotationEnd;

    /// <summary>
    /// -1 means the next tween goes to rotationEnd and 1 means back to rotationStart. 0 means a
    /// tween is running, and Update starts nothing then.
    /// </summary>
    int finished = -1;

    void Update()
    {
        if (duration > 0f)
        {
            if (finished == 1)
            {
                finished = 0;
                transform.DOLocalRotate(rotationStart, duration).onComplete = () => { finished = -1; };
            }
            else if (finished == -1)
            {
                finished = 0;
                transform.DOLocalRotate(rotationEnd, duration).onComplete = () => { finished = 1; };
            }
        }
    }
}
