/*
 * Shows a blinking cross-promotion button only for certain builds and removes it everywhere else.
 * Start reads the build parameters once and keeps them in a field. ButtonClick then applies the
 * same two conditions to choose between opening an external page and opening the cross-promo
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoButton : MonoBehaviour
{
    public PopupPanel crossPopup;
    AMConfigsParser.AMBuildParams currentParams;
    public Image blipImage;


    void Start()
    {
        Main.CheckBuildParams();
        currentParams = AMConfigsParser.AMParseJsonConfig.GetAMBuildParams();

        if (currentParams != null)
        {
            // The button stays only for one specific inner ID, or for an Amazon build whose
            // payment is not "pro". Any other build, or missing parameters, falls through to
            // Destroy.
            if (currentParams.innerID == "ios.405381.app-store" ||
                (currentParams.innerID.EndsWith(".amazon") &&
                 currentParams.payment != "pro"))
            {
                StartBlip();
                return;
            }
        }


        Destroy(gameObject);

    }

    public void StartBlip()
    {
        Color white = Color.white;
        Color invisible = new Color(1, 1, 1, 0);
        // Fades from opaque white to fully transparent over 0.7 seconds and back, endlessly (-1
        // loops). It ignores Time.timeScale, so it keeps blinking while the game is paused.
        LeanTween.value(blipImage.gameObject, changeAlpha, white, invisible, 0.7f).setIgnoreTimeScale(true).setLoopPingPong(-1);
    }

    void changeAlpha(Color value)
    {
        blipImage.color = value;
    }

    public void StopBlip()
    {
        // Cancels every LeanTween running on the blip image's object, which stops the ping-pong
        // loop.
        LeanTween.cancel(blipImage.gameObject);
    }

    public void ButtonClick()
    {
        if (currentParams != null && currentParams.innerID == "ios.405381.app-store")
        {
            Application.OpenURL("https://itunes.apple.com/de/developer/example-developer/id000000000?l=en");
            return;
        }

        if (currentParams != null && currentParams.innerID.EndsWith(".amazon")
            && currentParams.payment != "pro")
        {
            crossPopup.OpenPanel();
            return;
        }




    }




}
