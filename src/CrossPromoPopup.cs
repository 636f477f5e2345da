/*
 * Opens whatever URL string a UI event passes to OpenUrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoPopup : MonoBehaviour
{

    public void OpenUrl(string path)
    {
        Application.OpenURL(path);
    }
}
