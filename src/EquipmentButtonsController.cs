using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The equipment screen's body-part buttons, each opening its popup of items, and the item icons.
/// Both hand popups list weapons and shields.
/// </summary>
public class EquipmentButtonsController : MonoBehaviour
{
    public EquipmentPopupController headPopup;
    public EquipmentPopupController chestPopup;
    public EquipmentPopupController legsPopup;
    public EquipmentPopupController leftHandPopup;
    public EquipmentPopupController rightHandPopup;

    public Button headButton;
    public Button chestButton;
    public Button legsButton;
    public Button leftHandButton;
    public Button rightHandButton;

    /// <summary>
    /// Item icons, each named like its item's id.
    /// </summary>
    public Sprite[] weaponIcons;
    public Sprite[] shieldIcons;
    public Sprite[] helmetIcons;
    public Sprite[] chestguardIcons;
    public Sprite[] bootsIcons;

    /// <summary>
    /// Raised with the body part and the item id (empty to take it off) when an item button is
    /// clicked.
    /// </summary>
    public event Action<BodyPart, string> OnButtonViewUpdated;

    Dictionary<string, Sprite> iconsDictionary;
    bool inited;

    /// <summary>
    /// Fills each popup with its items, bought or not (the item buttons hide the ones not bought),
    /// and wires the body-part buttons. Runs once.
    /// </summary>
    public void Init()
    {
        if (inited)
        {
            return;
        }
        inited = true;

        InitDictionary();

        InitPopup(headPopup, headButton, BodyPart.Head, ItemType.Helmet);
        InitPopup(chestPopup, chestButton, BodyPart.Chest, ItemType.Chestguard);
        InitPopup(legsPopup, legsButton, BodyPart.Legs, ItemType.Boots);
        InitPopup(leftHandPopup, leftHandButton, BodyPart.LeftHand, ItemType.Weapon, ItemType.Shield);
        InitPopup(rightHandPopup, rightHandButton, BodyPart.RightHand, ItemType.Weapon, ItemType.Shield);
    }

    void InitPopup(EquipmentPopupController popup, Button button, BodyPart bodyPart, params ItemType[] itemTypes)
    {
        popup.bodyPart = bodyPart;
        popup.InitItems(AllXmlParameters.itemsInfo.GetAllItems(itemTypes, true, true));
        popup.OnItemButtonClicked += ItemButtonClicked;

        button.onClick.AddListener(() => OpenPopup(bodyPart));
    }

    /// <summary>
    /// Closes the other body parts' popups, so one shows at a time.
    /// </summary>
    void OpenPopup(BodyPart bodyPart)
    {
        foreach (BodyPart single in Enum.GetValues(typeof(BodyPart)))
        {
            if (single != bodyPart)
            {
                GetPopup(single).ClosePanel();
            }
        }
        GetPopup(bodyPart).OpenPanel();
    }

    void ItemButtonClicked(BodyPart bodyPart, string itemId)
    {
        if (OnButtonViewUpdated != null)
        {
            OnButtonViewUpdated(bodyPart, itemId);
        }
    }

    EquipmentPopupController GetPopup(BodyPart bodyPart)
    {
        switch (bodyPart)
        {
            case BodyPart.Head:
                return headPopup;
            case BodyPart.Chest:
                return chestPopup;
            case BodyPart.Legs:
                return legsPopup;
            case BodyPart.LeftHand:
                return leftHandPopup;
            default:
                return rightHandPopup;
        }
    }

    /// <summary>
    /// The item's button in that body part's popup, or null if it has none.
    /// </summary>
    public EquipmentItemScript GetItemButtonByID(BodyPart bodyPart, string itemID)
    {
        return GetPopup(bodyPart).GetItemButton(itemID);
    }

    /// <summary>
    /// The icon named like the item id; null for an empty or unknown id.
    /// </summary>
    public Sprite GetIconSprite(string itemID)
    {
        InitDictionary();
        Sprite icon;
        if (string.IsNullOrEmpty(itemID) || !iconsDictionary.TryGetValue(itemID, out icon))
        {
            if (!string.IsNullOrEmpty(itemID))
            {
                Debug.LogWarning("No icon for item " + itemID);
            }
            return null;
        }
        return icon;
    }

    /// <summary>
    /// A duplicate name is logged and the first sprite kept.
    /// </summary>
    void InitDictionary()
    {
        if (iconsDictionary != null)
        {
            return;
        }
        iconsDictionary = new Dictionary<string, Sprite>();
        Sprite[][] allArrays = { weaponIcons, shieldIcons, helmetIcons, chestguardIcons, bootsIcons };
        foreach (Sprite[] icons in allArrays)
        {
            if (icons == null)
            {
                continue;
            }
            foreach (Sprite icon in icons)
            {
                if (iconsDictionary.ContainsKey(icon.name))
                {
                    Debug.LogError("Dictionary already contains key " + icon.name);
                }
                else
                {
                    iconsDictionary.Add(icon.name, icon);
                }
            }
        }
    }
}
