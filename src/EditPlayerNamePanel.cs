/*
 * Shows a name editor prefilled with the current name; confirming hides it and passes the raw
 * input text to onPlayerNameChanged when a handler is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EditPlayerNamePanel : MonoBehaviour
{
    public Action<string> onPlayerNameChanged;

    public InputField inputField;

    public void OnClickConfirm()
    {
        ClosePanel();

        if (onPlayerNameChanged != null)
            onPlayerNameChanged(inputField.text);
    }

    public void ShowEditPlayerName(string playerName)
    {
        inputField.text = playerName;
        gameObject.SetActive(true);
    }

    internal void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
