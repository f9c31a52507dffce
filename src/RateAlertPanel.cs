/*
 * Controls a rate prompt whose child Panel is hidden in Awake and later shown with a message. Yes
 * opens the rating flow, and either button destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateAlertPanel : MonoBehaviour
{

    private Text text;

    private void Awake()
    {
        var panel = transform.Find("Panel");
        text = panel.Find("Text").GetComponent<Text>(); 
        panel.gameObject.SetActive(false);
    }

    public void ShowPanel(string message)
    {
        // A null or empty message keeps the text already in the prefab.
        if (!string.IsNullOrEmpty(message))
        {
            text.text = message;
        }
        transform.Find("Panel").gameObject.SetActive(true);
    }

    public void OnClickYes()
    {
        RateShareHelper.Rateus();
        Destroy(gameObject);
    }

    public void OnCloseClicked()
    {
        Destroy(gameObject);
    }
}
