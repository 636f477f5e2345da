/*
 * Prepares the in-app shop popup. It shows one of two store panels chosen by the build's innerID,
 * tracks whether a purchase happened while the popup was open, and logs open and close clicks.
 * When the popup closes without a purchase, it may show a mandatory interstitial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AMConfigsParser;

public class InAppShopChoose : MonoBehaviour {
	public GameObject iOSPanel;
	public GameObject amazonPanel;

    public bool isPaid;

	void Awake () {
		// Runs before the build params are read.
		Main.CheckBuildParams();
		string innerID = AMParseJsonConfig.GetAMBuildParams().innerID;
		if(innerID.EndsWith(".amazon")){
			iOSPanel.SetActive(false);
			amazonPanel.SetActive(true);
		}else{
			iOSPanel.SetActive(true);
			amazonPanel.SetActive(false);
		}

	    PopupPanel popup = GetComponent<PopupPanel>();
	    popup.onClosePanel.AddListener(ShowInterstitialAfterShop);
	    popup.onOpenPanel.AddListener(()=>
	    {
	        // Each opening of the shop starts as unpaid.
	        isPaid = false;
	    });
	    popup.onOpenPanel.AddListener(() => { AnalytiAll.EventManager.ButtonClick("Inapp_shop_button_click");} );
	    popup.onClosePanel.AddListener(() => { AnalytiAll.EventManager.ButtonClick("Inapp_shop_button_close"); });
	}

    void ShowInterstitialAfterShop()
    {
        // The ad is shown only with no purchase, a loaded ad and the banner timer allowing it. The
        // timer is then blocked.
        if (!isPaid && AMEvents.Ad.Interstitial.IsInterstitialLoaded() && TimerBanner.instance.canOpenBanner)
        {
            TimerBanner.instance.canOpenBanner = false;

            AMEvents.Ad.Interstitial.ShowMandatoryInterstitial();
        }
    }

    public void UpdatePaid(bool isPaid)
    {
        // Once marked paid, later false values are ignored until the shop opens again.
        if (!this.isPaid)
        {
            this.isPaid = isPaid;                
        }
    }
}
