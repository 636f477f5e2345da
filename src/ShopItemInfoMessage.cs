/*
 * Fills and opens an item-info popup with the class background, icon, price and six stat bonuses.
 * It shows either a bought mark or a buy button. A buy callback, when given, becomes the buy
 * button's action, followed by closing the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItemInfoMessage : MonoBehaviour {
    public PopupPanel popup;

    public Image iconBack;
    public Image icon;
    public Sprite bronzeIconSprite;
    public Sprite silverIconSprite;
    public Sprite goldIconSprite;

    public Image priceIcon;
    public Text price;
    public Sprite coinSprite;
    public Sprite crystalSprite;
    public Button buyButton;
    public GameObject boughtMark;

    public ItemSingleBonus attackBonus;
    public ItemSingleBonus defenceBonus;
    public ItemSingleBonus maxHealthBonus;
    public ItemSingleBonus maxSpeedBonus;
    public ItemSingleBonus kritBonus;
    public ItemSingleBonus blockBonus;

    public void OpenPanel(ItemParameters itemParameters, Sprite itemSprite, UnityAction boughtCallBack = null) {
        switch (itemParameters.itemClass) {
            case ItemClass.Bronze:
                iconBack.sprite = bronzeIconSprite;
                break;
            case ItemClass.Silver:
                iconBack.sprite = silverIconSprite;
                break;
            case ItemClass.Gold:
                iconBack.sprite = goldIconSprite;
                break;
        }

        icon.sprite = itemSprite;

        boughtMark.SetActive(itemParameters.isBought);
        buyButton.gameObject.SetActive(!itemParameters.isBought);

        // The price icon and buy action are set only for items not yet bought. In-app items show
        // no currency sprite.
        if (!itemParameters.isBought) {
            switch (itemParameters.valueType) {
                case ValueType.Gold:
                    priceIcon.sprite = coinSprite;
                    break;
                case ValueType.Crystal:
                    priceIcon.sprite = crystalSprite;
                    break;
                case ValueType.InApp:
                    priceIcon.sprite = null;
                    break;
            }

            if (boughtCallBack != null) {
                // Old listeners are removed first, so a previously shown item's callback cannot
                // fire. The new callback runs before ClosePanel.
                buyButton.onClick.RemoveAllListeners();
                buyButton.onClick.AddListener(boughtCallBack);
                buyButton.onClick.AddListener(ClosePanel);
            }
        }

        attackBonus.SetValue(itemParameters.bonus.attack);
        defenceBonus.SetValue(itemParameters.bonus.defence);
        maxHealthBonus.SetValue(itemParameters.bonus.maxHealth);
        maxSpeedBonus.SetValue(itemParameters.bonus.maxSpeed);
        // kritBonus shows the bonus field named rage.
        kritBonus.SetValue(itemParameters.bonus.rage);
        blockBonus.SetValue(itemParameters.bonus.block);

        price.text = itemParameters.price.ToString();

        popup.OpenPanel();
    }

    public void ClosePanel() {
        popup.ClosePanel();
    }
}
