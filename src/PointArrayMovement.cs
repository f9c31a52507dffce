/*
 * Moves the object through points in local space in an endless loop with DOTween. It starts one
 * tween at a time and advances to the next point, wrapping around, when each tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class PointArrayMovement : MonoBehaviour {

    public Vector3[] points;
    public float duration = 1;

    private bool moving = false;
    private int index = -1;

    public bool resetPositionOnStart = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(!moving && points.Length > 0)
        {
            if(index == -1)
            {
                if (resetPositionOnStart)
                {
                    transform.localPosition = points[0];
                    // Snapping to points[0] first makes the first target points[1], or points[0]
                    // again when there is only one point.
                    index = 1 % points.Length;
                }
                else
                {
                    index = 0;
                }
            }

            moving = true;

            // Each leg takes duration divided by the point count. Four points with duration 1 give
            // 0.25 s legs and about one second per loop.
            transform.DOLocalMove(points[index], duration / points.Length).onComplete +=
                () => {
                    moving = false;
                    index = (index + 1) % points.Length;
                };
        }
	}
}
