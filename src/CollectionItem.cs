/*
 * Base class for selectable items, with T as the concrete item type, so selection events carry
 * that type. The Selected setter calls OnSelected or OnUnselected and raises onSelectionChanged,
 * but only when the value actually changes. InitItem wires a Button click on this object to
 * OnItemClicked and resets the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class CollectionItem<T> : MonoBehaviour where T : CollectionItem<T> {

	/// <summary>
	/// Raises the item clicked event.
	/// </summary>
	protected abstract void OnItemClicked ();

	/// <summary>
	/// Raises the selected event.
	/// </summary>
	protected abstract void OnSelected ();


	/// <summary>
	/// Raises the unselected event.
	/// </summary>
	protected abstract void OnUnselected ();

	public delegate void OnSelectionChanged(T item, bool selected);

	public event OnSelectionChanged onSelectionChanged;

	private bool selected;

	public bool Selected {
		get {
			return selected;
		} set {
			// Assigning the current value does nothing, so no hook or event fires.
			if (value != this.selected) {
				this.selected = value;
				if (this.selected) {
					OnSelected ();
				} else {
					OnUnselected ();
				}
				if (onSelectionChanged != null) {
					onSelectionChanged ((T)this, selected);
				}
			}
		}
	}

	public void InitItem () {
		Button button = GetComponent<Button> ();
		if (button != null) {
			button.onClick.AddListener (this.OnItemClicked);
		}
		// selected already starts false, so on a fresh item this assignment neither calls
		// OnUnselected nor raises the event.
		this.Selected = false;
	}
}
