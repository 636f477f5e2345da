/*
 * Shows one booster offer and sells it. Init stores the offer and fills the labels. A click pays
 * through ShopResourcesScript.Pay, and only when payment succeeds does it add count boosters of
 * the stored type.
 */
using UnityEngine;
using UnityEngine.UI;

using InAppPurchaser;

/// <summary>
/// A shop offer of in-fight boosters, paid with gold or crystals.
/// </summary>
public class ShopBoosterScript : MonoBehaviour
{
    public Image valueImage;
    public Text priceText;
    public Text countText;
    public Button buyButton;

    ValueType valueType;
    int price;
    int count;
    BoosterType boosterType;

    public void Init(ValueType valueType, Sprite valueSprite, int price, int count, BoosterType boosterType)
    {
        this.valueType = valueType;
        this.price = price;
        this.count = count;
        this.boosterType = boosterType;

        valueImage.sprite = valueSprite;
        priceText.text = price.ToString();
        countText.text = count.ToString();

        // Removing first means calling Init again on the same row keeps a single Buy listener, not
        // one charge per call.
        buyButton.onClick.RemoveListener(Buy);
        buyButton.onClick.AddListener(Buy);
    }

    void Buy()
    {
        if (ShopResourcesScript.Pay(valueType, price))
        {
            BonusController.AddBonus(boosterType, count);
        }
    }
}
