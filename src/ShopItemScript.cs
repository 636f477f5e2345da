using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// An equipment item in the shop: icon, class background and price, with a buy button until it is
/// bought.
/// </summary>
public class ShopItemScript : MonoBehaviour
{
    public Image backImage;
    public Image iconImage;
    public Image valueImage;
    public Text priceText;
    public Button buyButton;
    public GameObject boughtMark;

    /// <summary>
    /// Optional: opens the item's info message, from which it can be bought too.
    /// </summary>
    public Button infoButton;

    string itemId;

    public void Init(string id, int price, Sprite back, Sprite valueSprite, Sprite icon, UnityAction onBuy)
    {
        itemId = id;
        backImage.sprite = back;
        valueImage.sprite = valueSprite;
        iconImage.sprite = icon;
        priceText.text = price.ToString();

        buyButton.onClick.AddListener(onBuy);
        if (infoButton != null)
        {
            infoButton.onClick.AddListener(() =>
            {
                MessagePopupManager.ShowShopItemInfoMessage(AllXmlParameters.itemsInfo.GetItemParameters(itemId), icon, onBuy);
            });
        }

        UpdateState();
    }

    /// <summary>
    /// A bought item hides its buy button and shows the bought mark.
    /// </summary>
    public void UpdateState()
    {
        bool isBought = AllXmlParameters.itemsInfo.GetItemParameters(itemId).isBought;
        buyButton.gameObject.SetActive(!isBought);
        boughtMark.SetActive(isBought);
    }
}
