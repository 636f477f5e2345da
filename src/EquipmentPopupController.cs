/*
 * Builds and runs a popup listing the items for one body part. InitItems creates one
 * EquipmentItemScript per item under itemsParent, picks back sprites by item class, and relays
 * each item's wear request through OnItemButtonClicked. Each time the PopupPanel opens, every item
 * refreshes its state and the list scrolls back to the start. InitItems must run before OpenPanel
 * and takes effect only once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
public class EquipmentPopupController : MonoBehaviour {
    PopupPanel currentPopupPanel;

    public GameObject itemPrefab;
    public RectTransform itemsParent;

    List<EquipmentItemScript> allItems;
    public BodyPart bodyPart;
    public ScrollRect scrollRect;

    public event Action<BodyPart, string> OnItemButtonClicked;

    public Sprite bronzeInactiveBack;
    public Sprite bronzeActiveBack;
    public Sprite silverInactiveBack;
    public Sprite silverActiveBack;
    public Sprite goldenInactiveBack;
    public Sprite goldenActiveBack;

    void Init() {
        // The guard adds the open listener only once, whether Init is first reached from Awake or
        // from an InitItems call made before Awake.
        if (inited) {
            return;
        }
        inited = true;

        currentPopupPanel = GetComponent<PopupPanel>();
        currentPopupPanel.onOpenPanel.AddListener(
            () => {
                foreach (var itemButton in allItems) {
                    itemButton.UpdateState();
                    // 0 is the left end of the horizontal scroll.
                    scrollRect.horizontalNormalizedPosition = 0f;
                }
            }
        );
    }


    bool inited;
    bool itemsInited;
    public void InitItems(ItemParameters[] allItems) {
        // A second call is ignored with a warning, so the item list is never duplicated.
        if (itemsInited) {
            Debug.LogWarning("Items already inited");
            return;
        }
        Init();

        itemsInited = true;

        this.allItems = new List<EquipmentItemScript>(allItems.Length);
        foreach (ItemParameters itemParameters in allItems) {
            GameObject itemObject = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            itemObject.name = itemParameters.id;
            itemObject.transform.localScale = Vector3.one;
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the new parent.
            itemObject.transform.SetParent(itemsParent, false);

            // Assumes the current Main instance is an EquipmentScene, whose buttons controller
            // supplies the icon for each item id.
            Sprite itemSprite = ((EquipmentScene)Main.instance).buttonsController.GetIconSprite(itemParameters.id);

            Sprite activeBackSprite = null;
            Sprite inactiveBackSprite = null;

            // Item classes not listed here leave both back sprites null.
            switch (itemParameters.itemClass) {
                case ItemClass.Bronze:
                    activeBackSprite = bronzeActiveBack;
                    inactiveBackSprite = bronzeInactiveBack;
                    break;
                case ItemClass.Silver:
                    activeBackSprite = silverActiveBack;
                    inactiveBackSprite = silverInactiveBack;
                    break;
                case ItemClass.Gold:
                    activeBackSprite = goldenActiveBack;
                    inactiveBackSprite = goldenInactiveBack;
                    break;
            }

            EquipmentItemScript itemButton = itemObject.GetComponent<EquipmentItemScript>();
            itemButton.Init(itemParameters, bodyPart, itemSprite, activeBackSprite, inactiveBackSprite);
            itemButton.OnWearItem += ItemButtonClicked;
            this.allItems.Add(itemButton);
        }
    }

    void Awake() {
        Init();
    }

    public void OpenPanel() {
        if (itemsInited) {
            currentPopupPanel.OpenPanel();
        } else {
            Debug.LogError("Items not inited");
        }
    }

    public void ClosePanel() {
        currentPopupPanel.ClosePanel();
    }

    void ItemButtonClicked(BodyPart bodyPart, string itemId) {
        if (OnItemButtonClicked != null) {
            OnItemButtonClicked(bodyPart, itemId);
        }
    }

    public EquipmentItemScript GetItemButton(string itemID) {
        // Returns null when no button has that id.
        return allItems.Find(x => x.itemId.Equals(itemID));
    }
}
