using System;
using UnityEngine;

public class TipsPanel : MonoBehaviour
{
    private System.Action closeCallback;

    private void Update()
    {
        // Any key press or touch closes the panel, including a touch still held from the tap that
        // opened it.
        if (Input.anyKeyDown || Input.touchCount > 0)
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
