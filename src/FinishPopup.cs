using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The plain finish popup of the template: says whether the level was won.
/// </summary>
[RequireComponent(typeof(PopupPanel))]
public class FinishPopup : MonoBehaviour
{
    [Header("Finish")]
    public Text resultLabel;
    public string successKey = "youWin";
    public string failKey = "youlosegame";

    [HideInInspector]
    public PopupPanel panel;

    /// <summary>
    /// Sets the result text before the popup opens; also finds the panel, so it works before Awake.
    /// </summary>
    public void Configure(bool success)
    {
        if (panel == null)
        {
            panel = GetComponent<PopupPanel>();
        }
        if (resultLabel != null)
        {
            resultLabel.text = Localization.GetText(success ? successKey : failKey);
        }
    }
}
