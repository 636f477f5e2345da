using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
[ExecuteInEditMode]
public class TextPopup : MonoBehaviour
{
    public Text textLabel;

    [Multiline(5)]
    public string text;

    [HideInInspector]
    public PopupPanel panel;

    void Awake()
    {
        panel = GetComponent<PopupPanel>();

        // Each time the panel opens, the label is set to the inspector text.
        panel.onOpenPanel.AddListener(delegate()
        {
            SetText();
        });
    }

    public void SetText()
    {
        textLabel.text = text;
    }

    public void SetText(string message)
    {
        textLabel.text = message;
    }

    /// <summary>
    /// Opens the panel, then sets the label, so the message replaces the inspector text.
    /// </summary>
    public void ShowMessage(string message)
    {
        panel.OpenPanel(false);
        SetText(message);
    }
}
