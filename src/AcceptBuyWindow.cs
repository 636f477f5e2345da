/*
 * Shows a purchase confirmation panel for one item and carries out the purchase. Activate hides
 * the tab bar, stores the item and fills the icon, currency sprite and price. It shows one row per
 * non-zero stat bonus and decides whether the buy button is shown and clickable before opening the
 * panel. OnBuyClick works on the item stored by the last Activate call, so Activate must run
 * first; it records the purchase, deducts the price and closes the panel through Deactivate, which
 * brings the tabs back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcceptBuyWindow : MonoBehaviour
{
    public Image iconImage;
    public Image value;
    public Text price;
    /// <summary>
    /// Hidden while this panel is open and shown again by Deactivate.
    /// </summary>
    public GameObject tabs;

    // Item parameters
    public Slider attackSlider;
    public Slider defenceSlider;
    public Slider healthSlider;
    public Slider rageSlider;
    public Slider blockSlider;
    public Slider speedSlider;

    public Text attackValue;
    public Text defenceValue;
    public Text healthValue;
    public Text rageValue;
    public Text blockValue;
    public Text speedValue;

    public Button buyButton;

    /// <summary>
    /// Set by Activate and read by OnBuyClick; it stays null until Activate has run.
    /// </summary>
    private ItemParameters itemParameters;

    public void Activate(ItemParameters itemParameters, Sprite icon, Sprite valueSprite)
    {
        tabs.SetActive(false);

        this.itemParameters = itemParameters;

        iconImage.sprite = icon;
        value.sprite = valueSprite;

        price.text = itemParameters.price.ToString();

        // Attack
        if (itemParameters.bonus.attack == 0)
            attackSlider.transform.parent.gameObject.SetActive(false);
        else
        {
            attackSlider.transform.parent.gameObject.SetActive(true);
            // Slider.value is clamped to the slider's own minimum and maximum, so the bar can fill
            // up completely while the text still shows the full bonus.
            attackSlider.value = itemParameters.bonus.attack;
            attackValue.text = "+" + itemParameters.bonus.attack;
        }

        // Defence
        if (itemParameters.bonus.defence == 0)
            defenceSlider.transform.parent.gameObject.SetActive(false);
        else
        {
            defenceSlider.transform.parent.gameObject.SetActive(true);
            defenceSlider.value = itemParameters.bonus.defence;
            defenceValue.text = "+" + itemParameters.bonus.defence;
        }

        // Max health
        if (itemParameters.bonus.maxHealth == 0)
            healthSlider.transform.parent.gameObject.SetActive(false);
        else
        {
            healthSlider.transform.parent.gameObject.SetActive(true);
            healthSlider.value = itemParameters.bonus.maxHealth;
            healthValue.text = "+" + itemParameters.bonus.maxHealth;
        }

        // Rage
        if (itemParameters.bonus.rage == 0)
            rageSlider.transform.parent.gameObject.SetActive(false);
        else
        {
            rageSlider.transform.parent.gameObject.SetActive(true);
            rageSlider.value = itemParameters.bonus.rage;
            rageValue.text = "+" + itemParameters.bonus.rage;
        }

        // Block
        if (itemParameters.bonus.block == 0)
            blockSlider.transform.parent.gameObject.SetActive(false);
        else
        {
            blockSlider.transform.parent.gameObject.SetActive(true);
            blockSlider.value = itemParameters.bonus.block;
            blockValue.text = "+" + itemParameters.bonus.block;
        }

        // Speed
        if (itemParameters.bonus.maxSpeed == 0)
            speedSlider.transform.parent.gameObject.SetActive(false);
        else
        {
            speedSlider.transform.parent.gameObject.SetActive(true);
            speedSlider.value = itemParameters.bonus.maxSpeed;
            speedValue.text = "+" + itemParameters.bonus.maxSpeed;
        }

        // Buy button
        if (itemParameters.isBought)
        {
            buyButton.gameObject.SetActive(false);
        }
        else
        {
            buyButton.gameObject.SetActive(true);
        }
        // Affordability only checks Gold against Gold and Crystal against Crystal. Any other value
        // type leaves the button interactable.
        if ((itemParameters.valueType == ValueType.Gold && PlayerStickmanProfile.Gold < itemParameters.price) ||
            (itemParameters.valueType == ValueType.Crystal && PlayerStickmanProfile.Crystal < itemParameters.price))
        {
            buyButton.interactable = false;
        }
        else
        {
            buyButton.interactable = true;
        }

        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        tabs.SetActive(true);

        gameObject.SetActive(false);
    }

    public void OnBuyClick()
    {
        // The item is recorded as bought before the price is deducted; for this click, the balance
        // check is the interactable state chosen in Activate.
        AllXmlParameters.itemsInfo.BuyItem(itemParameters.id);

        // Any value type other than Gold is charged in crystals.
        if (itemParameters.valueType == ValueType.Gold)
            PlayerStickmanProfile.RemoveGold(itemParameters.price);
        else
            PlayerStickmanProfile.RemoveCrystal(itemParameters.price);

        Deactivate();
    }
}
