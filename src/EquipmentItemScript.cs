/*
 * Represents one item button in an equipment list for a single body part. Init stores the item and
 * its sprites and hooks the click, which asks OnWearItem listeners to equip or unequip the item.
 * UpdateState then redraws the button from the player profile. Init must run before UpdateState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EquipmentItemScript : MonoBehaviour {
    public Image image;
    public Image backImage;
    public Button infoButton;
    public CanvasGroup canvasGroup;

    public event Action<BodyPart, string> OnWearItem;

    public string itemId { get; private set; }

    Sprite chosenBackSprite;
    Sprite simpleBackSprite;
    BodyPart bodyPart;
    Button button;

    bool inited;

    public void Init(ItemParameters itemParameters, BodyPart bodyPart, Sprite itemSprite, Sprite activeBackSprite, Sprite inactiveBackSprite) {
        this.bodyPart = bodyPart;
        this.itemId = itemParameters.id;
        image.sprite = itemSprite;
        simpleBackSprite = inactiveBackSprite;
        chosenBackSprite = activeBackSprite;

        button = GetComponent<Button>();
        button.onClick.AddListener(() => {
            // Clicking the item already worn on this body part sends an empty id, which means take
            // it off; otherwise the item's own id is sent.
            string idToWear = (PlayerStickmanProfile.GetItemID(this.bodyPart).Equals(itemId)) ? string.Empty : itemId;
            if (OnWearItem != null) {
                OnWearItem(this.bodyPart, idToWear);
            }
            UpdateState();
        });

        inited = true;

        UpdateState();
    }

    public void UpdateState() {
        if (!inited) {
            Debug.LogError("ItemButton not inited. Please call \"Init\" method before this");
        }

        // Unbought items are hidden. The item worn on this part is highlighted and usable, and an
        // item worn on another part is highlighted but dimmed to half opacity and disabled. Any
        // other bought item shows the plain back.
        ItemParameters itemParameters = AllXmlParameters.itemsInfo.GetItemParameters(itemId);
        if (!itemParameters.isBought) {
            gameObject.SetActive(false);
            return;
        }

        if (PlayerStickmanProfile.GetItemID(bodyPart).Equals(itemId)) {
            gameObject.SetActive(true);
            backImage.sprite = chosenBackSprite;
            canvasGroup.alpha = 1f;
            button.interactable = true;
            return;
        }
        
        // Collects every other body part so the item can be found if it is worn elsewhere.
        var allParts = new List<BodyPart>(4);
        foreach (BodyPart single in Enum.GetValues(typeof(BodyPart))) {
            if (single == bodyPart) {
                continue;
            } else {
                allParts.Add(single);
            }
        }

        foreach (var bodyPartSingle in allParts) {
            if (PlayerStickmanProfile.GetItemID(bodyPartSingle).Equals(itemId)) {
                gameObject.SetActive(true);
                backImage.sprite = chosenBackSprite;
                canvasGroup.alpha = 0.5f;
                button.interactable = false;
                return;
            }
        }

        gameObject.SetActive(true);
        backImage.sprite = simpleBackSprite;
        canvasGroup.alpha = 1f;
        button.interactable = true;
    }
}
