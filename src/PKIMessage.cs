/// <summary>
/// Runs the in-app shop only on builds whose inner ID ends in ".amazon" and links the shop's UI
/// buttons to the Amazon IAP plugin. Other builds remove the component. Start requests product data
/// for the SKUs paired with each button and registers purchase, product-data and purchase-update
/// listeners. The plugin answers asynchronously through those handlers, which set prices, report
/// results to analytics and refresh the chooser script. Shop names and store SKUs are paired by
/// array position, so each consumableID entry names the same product as the idAmazonConsumable
/// entry at that index, and the same holds for the non-consumable arrays. PurchaceMessagePopup
/// holds the text and panel that ShowMessage fills.
/// </summary>
public class AmazonInAppShop : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Set only when product data comes back SUCCESSFUL. CheckShopInited reads it each time the
    /// shop opens to decide between showing the store panel and a no-connection message.
    /// </summary>
    private bool inited;
    /// <summary>
    /// Buttons are matched by index to idAmazonConsumable and consumableID, so this array must not
    /// hold more than their five entries, or Start throws while building the SKU list.
    /// </summary>
    public UnityEngine.UI.Button[] consumablePurchaseButton;
    /// <summary>
    /// Matched by index to idAmazonNonConsumable and nonConsumableID, so at most two buttons fit.
    /// CrossClickedHandler needs at least two.
    /// </summary>
    public UnityEngine.UI.Button[] nonConsumableButton;
    public UnityEngine.UI.Button restoreButton;

    public PopupPanel shop;
    public UnityEngine.UI.Button shopButton;
    public InAppShopChoose choseScript;
    public PurchaceMessagePopup messagePopup;
    public PopupPanel purchaseProgress;

    private com.amazon.device.iap.cpt.IAmazonIapV2 iapService;

    /// <summary>
    /// Cleared by StartWaitPurchaseResponce and set by EventHandler when any purchase response
    /// arrives, whatever its status.
    /// </summary>
    private bool responceRecieved;

    /// <summary>
    /// Names used in analytics events. Entry i names the same product as idAmazonConsumable[i].
    /// </summary>
    private readonly string[] consumableID = {
        "Heal_x3",
        "Shield_x3",
        "Power_x3",
        "Energy_x3",
        "FullPack"
    };

    private readonly string[] nonConsumableID = {
        "NoAds",
        "FullPack_NoAds"
    };

    /// <summary>
    /// Store SKUs sent to the plugin. Their order must match consumableID and
    /// consumablePurchaseButton.
    /// </summary>
    private readonly string[] idAmazonConsumable =
    {
        "com.gamestore.stickmanfightingsdk.maxhealththree",
        "com.gamestore.stickmanfightingsdk.shieldthree",
        "com.gamestore.stickmanfightingsdk.doubledamagethree",
        "com.gamestore.stickmanfightingsdk.energytwenty",
        "com.gamestore.stickmanfightingsdk.fullset"
    };

    private readonly string[] idAmazonNonConsumable =
    {
        "com.gamestore.stickmanfightingsdk.noads",
        "com.gamestore.stickmanfightingsdk.fullsetnoads"
    };

    public void ShowMessage(string message, bool localize = true)
    {
        // A second message while one is showing is dropped, not queued, so the caller's text is
        // lost.
        if (messagePopup.panel.isShowing)
        {
            UnityEngine.Debug.LogError("Message popup already shown");
            return;
        }

        if (localize)
        {
            messagePopup.message.text = Localization.GetText(message);
        }
        else
        {
            messagePopup.message.text = message;
        }
        
        messagePopup.panel.OpenPanel(false);
    }

    public void ShowNoConnectMessage()
    {
        ShowMessage("connection_lost", true);
        // These are added after ShowMessage so the clearing of onPanelClosed that
        // PurchaceMessagePopup hooks to onOpenPanel does not remove them if that event fires
        // during OpenPanel. Closing the message then also closes the progress panel and the shop.
        messagePopup.panel.onPanelClosed.AddListener(purchaseProgress.ClosePanel);
        messagePopup.panel.onPanelClosed.AddListener(shop.ClosePanel);
    }

    public void ShowPurchaseFailedMessage()
    {
        ShowMessage("purchase_failed", true);

        messagePopup.panel.onPanelClosed.AddListener(purchaseProgress.ClosePanel);
    }

    /// <summary>
    /// Handles every purchase response. The SKU is looked up to get its analytics name. For
    /// example, the second consumable SKU gives index 1 and the name Shield_x3. An unknown SKU
    /// leaves skuName empty. Statuses other than SUCCESSFUL and FAILED only set responceRecieved
    /// and refresh the chooser, leaving the progress panel as it is.
    /// </summary>
    void EventHandler(com.amazon.device.iap.cpt.PurchaseResponse args)
    {

        string requestID = args.RequestId;
        string amazonUserID = args.AmazonUserData.UserId;
        string amazonMarketPlace = args.AmazonUserData.Marketplace;
        string receiptID = args.PurchaseReceipt.ReceiptId;
        long cancelDate = args.PurchaseReceipt.CancelDate;
        long purchaseDate = args.PurchaseReceipt.PurchaseDate;
        string sku = args.PurchaseReceipt.Sku;
        string productType = args.PurchaseReceipt.ProductType;
        string status = args.Status;

        bool restoreButtonInteractable = true;

        int indexConsumable = -1;
        int indexNonConsumable = -1;
        
        for(int i = 0; i < idAmazonConsumable.Length; i++)
        {
            if(sku == idAmazonConsumable[i])
            {
                indexConsumable = i;
                break;
            }
        }

        // The non-consumable search runs only if no consumable matched, so at most one index
        // differs from -1.
        if(indexConsumable == -1)
        {
            for(int i = 0; i < idAmazonNonConsumable.Length; i++)
            {
                if(sku == idAmazonNonConsumable[i])
                {
                    indexNonConsumable = i;
                    break;
                }
            }
        }

        string skuName = string.Empty;
        // The bounds check keeps an index valid even if a name array is shorter than its SKU
        // array.
        if (indexConsumable > -1 && indexConsumable < consumableID.Length)
        {
            skuName = consumableID[indexConsumable];
        }
        else if (indexNonConsumable > -1 && indexNonConsumable < nonConsumableID.Length)
        {
            skuName = nonConsumableID[indexNonConsumable];
        }

        print("payment " + status);

        responceRecieved = true;
        if (status == "SUCCESSFUL")
        {
            purchaseProgress.ClosePanel();
            AnalytiAll.EventManager.InappPurchaseCompleted(skuName);
        }
        else if (status == "FAILED")
        {
            ShowPurchaseFailedMessage();
            AnalytiAll.EventManager.InappPurchaseFailed(skuName);
            // A failed purchase passes false to UpdatePaid; any other status passes true.
            restoreButtonInteractable = false;
        }

        choseScript.UpdatePaid(restoreButtonInteractable);
    }

    void DisableAdHanlder(bool success)
    {
        if (success)
        {
            DisableNonConsumable();
        }
    }

    void DisableNonConsumable()
    {
        foreach (UnityEngine.UI.Button button in nonConsumableButton)
        {
            button.interactable = false;
            // The true argument finds the Text even on an inactive child, so the price label is
            // hidden in every case.
            button.GetComponentInChildren<UnityEngine.UI.Text>(true).enabled = false;
        }
    }

    /// <summary>
    /// On success, writes each price string from the plugin into the label of the button at the
    /// same index. A SKU missing from the map leaves its label unchanged. On failure, inited stays
    /// false and no labels change.
    /// </summary>
    public void EventHandlerGetProductData(com.amazon.device.iap.cpt.GetProductDataResponse productData)
    {
        UnityEngine.Debug.Log("Get Product Data status: " + productData.Status);
        if (productData.Status == "SUCCESSFUL")
        {
            inited = true;
            print("Shop Inited");
        }
        else
        {
            UnityEngine.Debug.Log("Get Product Data status: " + productData.Status);
            return;
        }

        UnityEngine.Debug.Log("EventHandlerGetProductData");

        var productDataMap = productData.ProductDataMap;


        for (int i = 0; i < consumablePurchaseButton.Length; i++)
        {
            com.amazon.device.iap.cpt.ProductData amazonProductData;
            
            if (productDataMap.TryGetValue(idAmazonConsumable[i], out amazonProductData))
            {
                consumablePurchaseButton[i].GetComponentInChildren<UnityEngine.UI.Text>().text = amazonProductData.Price;
            }

        }


        for (int i = 0; i < nonConsumableButton.Length; i++)
        {
            com.amazon.device.iap.cpt.ProductData amazonProductData;

            if (productDataMap.TryGetValue(idAmazonNonConsumable[i], out amazonProductData))
            {
                nonConsumableButton[i].GetComponentInChildren<UnityEngine.UI.Text>().text = amazonProductData.Price;
            }
        }
    }

    /// <summary>
    /// Runs on every shop open. Until product data has succeeded, the store panel is hidden, and
    /// closing the no-connection message also closes the shop.
    /// </summary>
    void CheckShopInited()
    {
        print("inited " + inited);
        if (inited)
        {
            choseScript.amazonPanel.SetActive(true);
        }
        else
        {
            choseScript.amazonPanel.SetActive(false);
            ShowNoConnectMessage();
        }
    }


    void Start()
    {
        Main.CheckBuildParams();
        AMEvents.Ad.EnableCross(false);

        UnityEngine.Debug.Log(AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().innerID);
        // Non-Amazon builds remove this component before any listener is registered, so OnDestroy
        // then sees a null iapService.
        if (!AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().innerID.EndsWith(".amazon"))
        {
            Destroy(this);
            return;
        }

        if (shopButton)
        {
            shopButton.onClick.RemoveAllListeners();
            // Existing listeners are removed first so the button only opens the shop panel.
            shopButton.onClick.AddListener(() => shop.OpenPanel(false));
        }

        shop.onOpenPanel.AddListener(CheckShopInited);


        iapService = com.amazon.device.iap.cpt.AmazonIapV2Impl.Instance;
        iapService.AddPurchaseResponseListener(EventHandler);
        iapService.AddGetProductDataResponseListener(EventHandlerGetProductData);

        // One product-data request covers the first consumablePurchaseButton.Length consumable
        // SKUs and the first nonConsumableButton.Length non-consumable SKUs. Prices arrive later
        // in EventHandlerGetProductData.
        com.amazon.device.iap.cpt.SkusInput skusInput = new com.amazon.device.iap.cpt.SkusInput();
        skusInput.Skus = new System.Collections.Generic.List<string>();

        for (int i = 0; i < consumablePurchaseButton.Length; i++)
        {
            skusInput.Skus.Add(idAmazonConsumable[i]);
        }

        for (int i = 0; i < nonConsumableButton.Length; i++)
        {
            skusInput.Skus.Add(idAmazonNonConsumable[i]);
        }

        com.amazon.device.iap.cpt.RequestOutput requestOutput = iapService.GetProductData(skusInput);

        for(int i = 0; i < consumablePurchaseButton.Length; i++)
        {
            // Copied into a local so each lambda keeps its own index instead of sharing the loop
            // variable.
            int index = i;
            consumablePurchaseButton[i].onClick.RemoveAllListeners();
            consumablePurchaseButton[i].onClick.AddListener(() =>
            {
                UnityEngine.Debug.Log("SKU = " + idAmazonConsumable[index]);
                com.amazon.device.iap.cpt.SkuInput itemInput = new com.amazon.device.iap.cpt.SkuInput();
                itemInput.Sku = idAmazonConsumable[index].ToString();

                // Purchase only starts the request; the result comes back in EventHandler.
                com.amazon.device.iap.cpt.RequestOutput requestOutput2 = iapService.Purchase(itemInput);

                AnalytiAll.EventManager.ButtonClick(string.Format("Inapp_item_button_click.{0}", consumableID[index]));
            });
        }

        for(int i = 0; i < nonConsumableButton.Length; i++)
        {
            int index = i;
            nonConsumableButton[i].onClick.RemoveAllListeners();
            nonConsumableButton[i].onClick.AddListener(() =>
            {
                UnityEngine.Debug.Log("SKU = " + idAmazonNonConsumable[index]);
                com.amazon.device.iap.cpt.SkuInput itemInput = new com.amazon.device.iap.cpt.SkuInput();
                itemInput.Sku = idAmazonNonConsumable[index].ToString();

                com.amazon.device.iap.cpt.RequestOutput requestOutput2 = iapService.Purchase(itemInput);
                AnalytiAll.EventManager.ButtonClick(string.Format("Inapp_item_button_click.{0}", nonConsumableID[index]));
            });
        }

        iapService.AddGetPurchaseUpdatesResponseListener(EventHadlerRestorePurchases);

        Main.CheckBuildParams();

        // If ads are already off, the no-ads products are disabled from the start.
        if (AMEvents.Ad.Banner.IsAdDisabled())
        {
            DisableNonConsumable();
        }

        AMEvents.Ad.CrossClicked += CrossClickedHandler;
        AMEvents.Ad.FinishDisableAd += DisableAdHanlder;
    }

    void CrossClickedHandler()
    {
        // A cross-ad click acts as a click on the second non-consumable button, which starts that
        // purchase.
        nonConsumableButton[1].onClick.Invoke();
    }

    /// <summary>
    /// Handles the response to RestorePurchase. Only receipts for the two non-consumable SKUs are
    /// looked at; consumable receipts are ignored.
    /// </summary>
    public void EventHadlerRestorePurchases(com.amazon.device.iap.cpt.GetPurchaseUpdatesResponse purchasesUpdates)
    {
        if (purchasesUpdates.Status == "SUCCESSFUL")
        {
            var receipts = purchasesUpdates.Receipts;
            if (receipts.Count > 0)
            {
                foreach (com.amazon.device.iap.cpt.PurchaseReceipt purchaseReceipt in receipts)
                {
                    if (purchaseReceipt.Sku == idAmazonNonConsumable[0] || purchaseReceipt.Sku == idAmazonNonConsumable[1])
                    {
                        // Receipts with a CancelDate of 0 turn ads off and disable the no-ads
                        // buttons. Any other value skips that receipt.
                        if (purchaseReceipt.CancelDate == 0)
                        {
                            UnityEngine.Debug.Log("Banner Buy");
                            AMEvents.Ad.Banner.DisableAd();
                            DisableNonConsumable();
                        }
                    }
                }
            }
        }

        // Runs after any response, successful or not, so restore is not offered again.
        restoreButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the progress panel and waits up to 10 seconds of unscaled time, so a zero timeScale
    /// does not stop the count. At 60 frames per second that is about 600 frames. If EventHandler
    /// has not set responceRecieved by then, the purchase-failed message is shown.
    /// </summary>
    System.Collections.IEnumerator StartWaitPurchaseResponce()
    {
        print("start wait responce");
        purchaseProgress.OpenPanel(false);

        responceRecieved = false;
        float timer = 10;
        while (!responceRecieved && timer > 0)
        {
            timer -= UnityEngine.Time.unscaledDeltaTime;
            yield return null;
        }

        if (!responceRecieved)
        {
            ShowPurchaseFailedMessage();
        }
    }

    public void RestorePurchase()
    {
        com.amazon.device.iap.cpt.ResetInput resetInput = new com.amazon.device.iap.cpt.ResetInput();
        // The answer arrives asynchronously in EventHadlerRestorePurchases.
        resetInput.Reset = false;
        com.amazon.device.iap.cpt.RequestOutput requestOutput = iapService.GetPurchaseUpdates(resetInput);
    }

    void OnDestroy()
    {
        // iapService is null when Start removed the component on a non-Amazon build, in which case
        // nothing was registered.
        if (iapService == null)
        {
            return;
        }

        iapService.RemovePurchaseResponseListener(EventHandler);
        iapService.RemoveGetProductDataResponseListener(EventHandlerGetProductData);
        AMEvents.Ad.CrossClicked -= CrossClickedHandler;
        AMEvents.Ad.FinishDisableAd -= DisableAdHanlder;
        iapService.RemoveGetPurchaseUpdatesResponseListener(EventHadlerRestorePurchases);
    }
}

public class PurchaceMessagePopup : UnityEngine.MonoBehaviour {

    public UnityEngine.UI.Text message;

    public PopupPanel panel;

    void Awake()
    {
        // Each time the panel opens, listeners left on onPanelClosed from an earlier message are
        // cleared, so close actions do not pile up across messages.
        panel.onOpenPanel.AddListener(panel.onPanelClosed.RemoveAllListeners);
    }

    /// <summary>
    /// Unlike AmazonInAppShop.ShowMessage, this sets the text as given, with no localization and no
    /// check for an already open panel.
    /// </summary>
    public void ShowMessage(string message)
    {
        this.message.text = message;
        panel.OpenPanel(false);
    }

    public void showAD()
    {
        AMEvents.Ad.Interstitial.ShowInterstitial();
    }
}
