/*
 * Colors the renderer of meshObject, or of this object when meshObject is unset. The color is
 * applied either at once or with a 0.3 second DOTween fade. A block can also be hidden, which
 * turns off its renderer and child colliders. The Color property holds the last requested color,
 * even while a fade is still running.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ColorRenderer : MonoBehaviour, IBlockSetColor {
    public GameObject meshObject;
	public Color Color {
		get;
		private set;
	}

	public virtual void RenderColor (Color color) {
		Color = color;
		if (meshObject == null) {
			GetComponent<Renderer> ().material.color = color;
		} else {
			meshObject.GetComponent<Renderer> ().material.color = color;
		}
	}

	private Tweener colorTweener;

	private Renderer TargetRenderer {
		get { return (meshObject == null ? gameObject : meshObject).GetComponent<Renderer> (); }
	}

	public void BlockSetColor (Color color) {
		Color = color;
		// The tween is kept so that BlockSetColorNow can kill it. Otherwise a running fade would
		// overwrite the instant color.
		colorTweener = TargetRenderer.material.DOColor (color, 0.3f);
	}

	public void BlockSetColorNow (Color color) {
		if (colorTweener != null) {
			colorTweener.Kill ();
		}
		RenderColor (color);
	}

	/// <summary>
	/// A hidden block also has its colliders off, so the snake passes through the gap.
	/// </summary>
	public void BlockSetHidden (bool hidden) {
		TargetRenderer.enabled = !hidden;
		// Passing true also includes colliders on inactive children.
		foreach (var col in GetComponentsInChildren<Collider> (true)) {
			col.enabled = !hidden;
		}
	}
}
