/*
 * When OnReset is called, snaps the object to startPosition and tweens it to endPosition over
 * duration seconds, in world or local space by moveType; any other moveType leaves it unmoved.
 */
using DG.Tweening;
using UnityEngine;

public class MovementForTime : MonoBehaviour
{
    public Floater.FloatType moveType;
    public Vector3 startPosition;
    public Vector3 endPosition;
    public float duration;

    void OnReset()
    {
        if (moveType == Floater.FloatType.world)
        {
            transform.position = startPosition;
            transform.DOMove(endPosition, duration);
        }
        else if (moveType == Floater.FloatType.local)
        {
            transform.localPosition = startPosition;
            transform.DOLocalMove(endPosition, duration);
        }
    }
}
