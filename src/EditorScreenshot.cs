/*
 * Holds only a save folder and a capture key as inspector settings, and has no behaviour of its
 * own.
 */
using UnityEngine;

public class EditorScreenshot : MonoBehaviour {
	public string savePath = ".";
	public KeyCode keyCode = KeyCode.Print;
}
