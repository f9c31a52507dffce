/*
 * Moves the object back and forth with DOTween, in world or local space. It travels between its
 * position at enable and that position plus endPositionOffset. Update starts a new move only when
 * none is running and duration is positive. Each finished move flips the direction and clears
 * animating, so the next frame starts the return trip.
 */
using UnityEngine;
using DG.Tweening;

public class Floater : MonoBehaviour {

	public enum FloatType {
		world,
		local,
    }

	public FloatType floatType;

	public Vector3 endPositionOffset;

    private Vector3 startPosition;
    private Vector3 endPosition;

	public float duration;

	private bool isReverse;

	private bool animating;

	// Use this for initialization
	void Start () {
        startPosition = floatType == FloatType.world ? transform.position : transform.localPosition;
        endPosition = startPosition + endPositionOffset;
	}

	void OnEnable() {
		// Re-enabling captures the start position again from wherever the object is now.
		Start ();
	}
	
	// Update is called once per frame
	void Update () {
		if (animating == false && duration > 0) {
			FloatObject ();
		}
	}

    private void FloatObject() {
        animating = true;
        if (floatType == FloatType.world) {
            transform.DOMove(isReverse ? startPosition : endPosition, duration).onComplete = () => {
                isReverse = !isReverse;
                animating = false;
            };
		} else {
			transform.DOLocalMove (isReverse ? startPosition : endPosition, duration).onComplete = () => {
				isReverse = !isReverse;
                animating = false;
			};
		}
	}
}
