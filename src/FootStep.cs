using UnityEngine;

public class FootStep : MonoBehaviour {
    /// <summary>
    /// Showing or hiding switches the footstep's object; a hidden footstep is free for reuse.
    /// </summary>
    public bool IsVisible {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }
}
