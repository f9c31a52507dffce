/*
 * Manages the T items under contentView. Start registers each item, and their selection changes
 * are forwarded through onItemSelectionChanged. In Single mode, selecting an item first deselects
 * every other selected item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CollectionView<T> : MonoBehaviour where T : CollectionItem<T> {
	public enum ItemSelection {
		None,
		Single,
		Multiple,
	}

	/// <summary>
	/// The content view. Picture Grid
	/// </summary>
	public GameObject contentView;

	public event CollectionItem<T>.OnSelectionChanged onItemSelectionChanged;

	public ItemSelection itemSelection;

	/// <summary>
	/// Rebuilt from the active children on every read. Items added later show up here, but they are
	/// not wired until RegisterItems runs.
	/// </summary>
	public List<T> Items {
		get {
			T[] items = contentView.GetComponentsInChildren<T> ();
			return new List<T> (items);
		}
	}

	void Start () {
		RegisterItems ();
	}

	public void RegisterItems () {
		List<T> items = Items;
		foreach (T item in items) {
			item.InitItem ();
			// RegisterItems called again adds duplicate handlers.
			item.onSelectionChanged += OnItemSelectionChanged;
		}
	}

	private void OnItemSelectionChanged (T item, bool selected) {
		if (selected && itemSelection == ItemSelection.Single) {
			foreach (T i in this.Items) {
				// Each deselection raises its own event through this handler with selected false.
				// Those events are forwarded before the event of the newly selected item.
				if (i != item && i.Selected) {
					i.Selected = false;
				}
			}
		}
		if (onItemSelectionChanged != null) {
			onItemSelectionChanged (item, selected);
		}
	}
}
