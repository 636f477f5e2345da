/*
 * Singleton holder for the game's message popups. Awake registers itself as the instance and wires
 * the buy buttons of the three not-enough-resource popups, so each opens the shop on the matching
 * resource type and closes its popup. The static Show methods then reach the popups through that
 * instance until OnDestroy clears it.
 */
using TemplateExtensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessagePopupManager : MonoBehaviour
{
    public MessagePopup notEnoughEnergyPopup;

    public MessagePopup notEnoughGoldPopup;

    public MessagePopup notEnoughCrystalPopup;

    public ShopItemInfoMessage shopItemInfoMessage;

    public PopupPanel purchaseProgressPopup;

    public PurchaceMessagePopup inAppMessagePopup, simpleMessagePopup;

    private static MessagePopupManager _instance = null;

    public static MessagePopupManager instance
    {
        get
        {
            // Falls back to a scene search when Awake has not yet run or the instance was cleared.
            if (_instance == null)
            {
                _instance = FindObjectOfType<MessagePopupManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        notEnoughGoldPopup.BuyButton.onClick.AddListener(() =>
        {
            ((StickmanMain)Main.instance).OpenShop(ShopResourcesType.Gold);
            notEnoughGoldPopup.panel.ClosePanel();
        });
        notEnoughEnergyPopup.BuyButton.onClick.AddListener(() =>
        {
            ((StickmanMain)Main.instance).OpenShop(ShopResourcesType.Energy);
            notEnoughEnergyPopup.panel.ClosePanel();
        });
        notEnoughCrystalPopup.BuyButton.onClick.AddListener(() =>
        {
            ((StickmanMain)Main.instance).OpenShop(ShopResourcesType.Crystal);
            notEnoughCrystalPopup.panel.ClosePanel();
        });
    }

    /// <summary>
    /// Reads the field, not the instance property, so it needs an awake manager in the scene;
    /// otherwise _instance is null and the call throws.
    /// </summary>
    public static void ShowNotEnoughEnergyPopup()
    {
        _instance.notEnoughEnergyPopup.ShowMessage();
    }
    public static void ShowNotEnoughGoldPopup()
    {
        _instance.notEnoughGoldPopup.ShowMessage();
    }
    public static void ShowNotEnoughCrystalPopup()
    {
        _instance.notEnoughCrystalPopup.ShowMessage();
    }

    /// <summary>
    /// callBack is passed on to the info panel and may be left null.
    /// </summary>
    public static void ShowShopItemInfoMessage(ItemParameters itemParameters, Sprite itemIcon, UnityAction callBack = null)
    {
        _instance.shopItemInfoMessage.OpenPanel(itemParameters, itemIcon, callBack);
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
