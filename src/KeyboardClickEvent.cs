/*
 * Fires the click handlers of the Button on the same GameObject when listening is on and the
 * chosen key, Escape by default, is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboardClickEvent : MonoBehaviour {

    public bool isListening = false;
    public KeyCode listeningKeycode = KeyCode.Escape;

    // Update is called once per frame
    void Update () {
        if(isListening && Input.GetKeyUp(listeningKeycode))
        {
            Button clickTrigger = GetComponent<Button>();
            if(clickTrigger.gameObject.activeSelf && clickTrigger.interactable)
            clickTrigger.onClick?.Invoke();
        }
	}
}
