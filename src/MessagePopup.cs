/*
 * Opens a message popup, either with new text or with its current text. If the panel is already
 * showing, both overloads log an error and leave it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour
{
    public Text currentMessage;
    public PopupPanel panel;
    public Button BuyButton;


    public void ShowMessage(string message)
    {
        if (panel.isShowing)
        {
            Debug.LogError("Message already showing");
            return;
        }

        currentMessage.text = message;
        panel.OpenPanel();
    }

    public void ShowMessage()
    {
        if (panel.isShowing)
        {
            Debug.LogError("Message already showing");
            return;
        }

        panel.OpenPanel();

    }
}
