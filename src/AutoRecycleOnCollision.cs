/*
 * Deactivates its GameObject when a collision begins with a collider that carries any of the
 * listed tags.
 */
using UnityEngine;

public class AutoRecycleOnCollision : MonoBehaviour {
	public string[] collisonTags;
	void OnCollisionEnter(Collision coll) {
		for (int i = 0; i < collisonTags.Length; i++) {
			if (coll.collider.CompareTag (collisonTags [i])) {
				this.gameObject.SetActive (false);
			}
		}
	}
}
