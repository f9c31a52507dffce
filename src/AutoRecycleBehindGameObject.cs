using UnityEngine;

/// <summary>
/// Hides this object once it falls behind the target by more than behindDistance on any enabled
/// axis. The BehindDirection enum is not used here.
/// </summary>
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
			bool go = false;
			// Example: target at z 10 with distance 2 hides this object once its z is below 8.
			go = go || (x && transform.position.x < theObject.position.x - behindDistance.x);
			go = go || (y && transform.position.y < theObject.position.y - behindDistance.y);
			go = go || (z && transform.position.z < theObject.position.z - behindDistance.z);
			if (go) {
				this.gameObject.SetActive (false);
			}
		}
	}
}
