/*
 * Shows one gold, energy or crystal offer and sells it. Init stores the offer and fills the
 * labels. A click runs Buy, which charges through the static Pay and, only on success, credits
 * count of the stored resource.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop offer of gold or energy, paid with gold or crystals.
/// </summary>
public class ShopResourcesScript : MonoBehaviour
{
    public Image valueImage;
    public Text priceText;
    public Text countText;
    public Button buyButton;

    ValueType valueType;
    int price;
    int count;
    ShopResourcesType resourcesType;

    public void Init(ValueType valueType, Sprite valueSprite, int price, int count, ShopResourcesType resourcesType)
    {
        this.valueType = valueType;
        this.price = price;
        this.count = count;
        this.resourcesType = resourcesType;

        valueImage.sprite = valueSprite;
        priceText.text = price.ToString();
        countText.text = count.ToString();

        // Removing first means a repeated Init leaves one Buy listener, so a click charges once.
        buyButton.onClick.RemoveListener(Buy);
        buyButton.onClick.AddListener(Buy);
    }

    void Buy()
    {
        // Pay already shows the not-enough popup, so a failed payment just returns without
        // crediting anything.
        if (!Pay(valueType, price))
        {
            return;
        }
        switch (resourcesType)
        {
            case ShopResourcesType.Gold:
                PlayerStickmanProfile.AddGold(count);
                break;
            case ShopResourcesType.Energy:
                EnergyController.instance.AddEnergy(count);
                break;
            case ShopResourcesType.Crystal:
                PlayerStickmanProfile.AddCrystal(count);
                break;
        }
    }

    /// <summary>
    /// Takes the price; without enough of the currency, shows the not-enough message instead.
    /// The booster offers pay the same way.
    /// </summary>
    public static bool Pay(ValueType valueType, int price)
    {
        // The check is price <= balance, so an exact balance pays: a 100-gold offer with 100 gold
        // leaves 0. InApp reaches default, which logs and returns false without charging, so
        // real-money offers must not be paid here.
        switch (valueType)
        {
            case ValueType.Gold:
                if (price <= PlayerStickmanProfile.Gold)
                {
                    PlayerStickmanProfile.RemoveGold(price);
                    return true;
                }
                MessagePopupManager.ShowNotEnoughGoldPopup();
                return false;
            case ValueType.Crystal:
                if (price <= PlayerStickmanProfile.Crystal)
                {
                    PlayerStickmanProfile.RemoveCrystal(price);
                    return true;
                }
                MessagePopupManager.ShowNotEnoughCrystalPopup();
                return false;
            default:
                Debug.LogError("Offer can't be paid with " + valueType);
                return false;
        }
    }
}
