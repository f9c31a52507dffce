/*
 * Moves the object toward end with an unclamped Lerp each frame, which covers the fraction
 * deltaTime * speed of the remaining distance and so slows down near end. StartTween activates the
 * object and snaps it to start. Once a frame's step would be shorter than stopDistance the tween
 * ends, and with autoDestroy the GameObject is destroyed.
 */
using UnityEngine;

public class TweenObject : MonoBehaviour
{
    bool inTween;

    public bool autoDestroy = true;
    public Vector3 start = Vector3.zero;
    public Vector3 end = Vector3.zero;
    public float speed = 1;
    public float stopDistance = 0.1f;

    public void StartTween(Vector3 start, Vector3 end)
    {
        this.start = start;
        this.end = end;
        StartTween();
    }

    public void StartTween()
    {
        this.gameObject.SetActive(true);
        this.transform.position = start;
        inTween = true;
    }

    public void StopTween()
    {
        inTween = false;
    }

    void Update()
    {
        if (inTween)
        {
            Vector3 currentPosition = transform.position;
            Vector3 nextPosition = Vector3.LerpUnclamped(currentPosition, end, Time.deltaTime * speed);
            float distance = Vector3.Distance(currentPosition, nextPosition);
            if (distance < stopDistance)
            {
                inTween = false;
                if (autoDestroy)
                    Destroy(transform.gameObject);
            }
            else
            {
                transform.position = nextPosition;
            }
        }
    }
}
