using System;
using UnityEngine;

public class TipsPanel : MonoBehaviour
{
    private System.Action closeCallback;

    private void Update()
    {
        // Any key press or new touch closes the panel; a touch still held from the tap that opened
        // it does not.
        if (Input.anyKeyDown || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            ClosePanel();
        }
    }

    private void ClosePanel()
    {
        this.gameObject.SetActive(false);
        // The callback runs before the panel destroys itself; it is optional.
        if (closeCallback != null)
        {
            closeCallback();
        }
        Destroy(gameObject);
    }

    public void ShowPanel(Action closeCallback = null)
    {
        this.closeCallback = closeCallback;
        this.gameObject.SetActive(true);
    }

    public static TipsPanel GetPanel(GameObject tipsPanelPrefab, Canvas canvas)
    {
        return GameObject.Instantiate(tipsPanelPrefab, canvas.transform).GetComponent<TipsPanel>();
    }
}
