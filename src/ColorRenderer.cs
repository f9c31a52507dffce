using UnityEngine;
using UnityEngine.UI;

public class ColorRenderer : MonoBehaviour {
    public GameObject meshObject;
	public Color Color {
		get;
		private set;
	}

	/// <summary>
	/// Uses meshObject's Renderer if set, else this object's. material creates a per-object
	/// material instance.
	/// </summary>
	public virtual void RenderColor (Color color) {
		Color = color;
		if (meshObject == null) {
			GetComponent<Renderer> ().material.color = color;
		} else {
			meshObject.GetComponent<Renderer> ().material.color = color;
		}
	}
}
