/*
 * Deactivates its own GameObject once it lies behind a reference Transform on any enabled axis by
 * more than that axis's behindDistance.
 */
using UnityEngine;

public class AutoRecycleBehindGameObject : MonoBehaviour {

	public bool x;
	public bool y;
	public bool z = true;

	public enum BehindDirection {
		X,
		Y,
		Z,
	}

	public Transform theObject;

	public Vector3 behindDistance = Vector3.zero;

	void Update () {
		if (theObject != null) {
			bool isBehind = false;
			// Example: with z enabled, theObject at z=10 and behindDistance.z=2, the object
			// deactivates once its z is below 8.
			isBehind = isBehind || (x && transform.position.x < theObject.position.x - behindDistance.x);
			isBehind = isBehind || (y && transform.position.y < theObject.position.y - behindDistance.y);
			isBehind = isBehind || (z && transform.position.z < theObject.position.z - behindDistance.z);
			if (isBehind) {
				this.gameObject.SetActive (false);
			}
		}
	}
}
