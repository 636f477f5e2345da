/*
 * Builds and drives the shop popup: Init, guarded to run once, indexes icon sprites by name, links
 * each category toggle to its tab, creates one purchasable row per equipment item and fills the
 * booster, gold and energy offer slots from the XML-loaded offer lists. Buying checks the player's
 * gold or crystal balance against the item's price before recording the purchase and deducting the
 * cost. The OpenPanel overloads map an item type, resource type or tab name onto one of the string
 * constants, open the popup and switch on the matching toggle, calling Init first so setup has
 * happened whichever entry point runs first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StickmanShopPopup : MonoBehaviour
{
    private static StickmanShopPopup _instance = null;
    /// <summary>
    /// Set directly in Awake and Init; otherwise found once in the scene and cached, returning null
    /// when no popup exists.
    /// </summary>
    public static StickmanShopPopup instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StickmanShopPopup>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Row backgrounds chosen by item class in CreateItems; Bronze and Silver have their own, every
    /// other class uses the golden one.
    /// </summary>
    public Sprite bronzeItemSprite;
    public Sprite silverItemSprite;
    public Sprite goldenItemSprite;
    public Sprite crystalSprite;
    public Sprite goldSprite;

    public GameObject shopItemPrefab;

    /// <summary>
    /// Toggles and tabs are paired by position in InitTabs, so each toggle shows or hides the tab
    /// of the same kind.
    /// </summary>
    public Toggle weaponToggle;
    public Toggle shieldToggle;
    public Toggle armorToggle;
    public Toggle helmetToggle;
    public Toggle bootsToggle;
    public Toggle boosterToggle;
    public Toggle energyToggle;
    public Toggle goldToggle;
    public Toggle crystalToggle;
    public Toggle noAdsToggle;

    public TabObject weaponTab;
    public TabObject shieldTab;
    public TabObject armorTab;
    public TabObject helmetTab;
    public TabObject bootsTab;
    public TabObject boosterTab;
    public TabObject energyTab;
    public TabObject goldTab;
    public TabObject crystalTab;
    public TabObject noAdsTab;

    public Button restorePurchaseButton;

    /// <summary>
    /// Offer slots are filled by index: the i-th offer configures the i-th script, so each array
    /// needs at least as many entries as there are offers.
    /// </summary>
    public ShopBoosterScript[] allBoostersScripts;
    public ShopResourcesScript[] allGoldsScript;
    public InAppButtonScript[] allCrystalScript;
    public ShopResourcesScript[] allEnergyScript;

    public InAppButtonScript removeAdsButton;

    public Sprite[] weaponIcons;
    public Sprite[] helmetIcons;
    public Sprite[] bodyClothIcons;
    public Sprite[] shieldIcons;
    public Sprite[] bootsIcons;
    /// <summary>
    /// Keyed by sprite name; GetItemIcon looks items up by id, so sprite names must match item ids.
    /// </summary>
    public Dictionary<string, Sprite> iconsDictionary;
    private bool dictionaryInited;

    public void UpdateInAppButtons()
    {
        Main.CheckBuildParams();
        // The no-ads tab is hidden when banners are already disabled, IsNonConsumablePurchased(0)
        // reports true, or the build's innerID ends with google-play.
        if (AMEvents.Ad.Banner.IsAdDisabled() || UnityIAPShop.instance.IsNonConsumablePurchased(0) || AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().innerID.EndsWith("google-play"))
        {
            // Moves the selection to the crystal tab first so the hidden tab does not stay
            // selected.
            if (noAdsToggle.isOn)
            {
                crystalToggle.isOn = true;
            }
            noAdsToggle.gameObject.SetActive(false);
        }
    }

    private bool inited;
    private PopupPanel thisPopup;

    void Awake()
    {
        // Awake runs only for an object that becomes active; the public open and close methods
        // call Init themselves as well.
        _instance = this;
        Init();
    }

    private void InitDictionary()
    {
        if (dictionaryInited)
            return;
        // Capacity is the total sprite count across the five arrays.
        iconsDictionary = new Dictionary<string, Sprite>(weaponIcons.Length + helmetIcons.Length + shieldIcons.Length + bodyClothIcons.Length + bootsIcons.Length);
        Sprite[][] allArrays = new Sprite[][] { weaponIcons, helmetIcons, shieldIcons, bodyClothIcons, bootsIcons };
        foreach (Sprite[] sarr in allArrays)
        {
            foreach (Sprite s in sarr)
            {
                try
                {
                    // Add throws on a repeated name; the error is logged and the first sprite with
                    // that name is kept.
                    iconsDictionary.Add(s.name, s);
                }
                catch (System.ArgumentException)
                {
                    Debug.LogError("Dictionary already contains key " + s.name);
                }
            }
        }
        dictionaryInited = true;
    }

    public const string weaponString = "weapon";
    public const string shieldString = "shield";
    public const string bootsString = "boots";
    public const string armorString = "armor";
    public const string helmetString = "helmet";
    public const string boosterString = "booster";
    public const string energyString = "energy";
    public const string goldString = "gold";
    public const string crystalString = "crystal";
    public const string removeAdsString = "removeAds";

    public void Init()
    {
        if (inited)
            return;
        inited = true;

        // Set again here so instance points at this popup even when Init is reached through
        // OpenPanel rather than Awake.
        _instance = this;
        thisPopup = GetComponent<PopupPanel>();

        // Order matters: the dictionary must exist before CreateItems asks GetItemIcon for each
        // row's icon.
        InitDictionary();
        InitTabs();
        CreateItems();
        InitBoosters();
        InitResources(ShopResourcesType.Gold);
        InitResources(ShopResourcesType.Energy);
    }

    private void InitTabs()
    {
        var toggles = new Toggle[] {
            weaponToggle,
            shieldToggle,
            armorToggle,
            helmetToggle,
            bootsToggle,
            boosterToggle,
            energyToggle,
            goldToggle,
            crystalToggle,
            noAdsToggle
        };
        var tabs = new TabObject[] {
            weaponTab,
            shieldTab,
            armorTab,
            helmetTab,
            bootsTab,
            boosterTab,
            energyTab,
            goldTab,
            crystalTab,
            noAdsTab
        };

        for (int i = 0; i < toggles.Length; i++)
        {
            // Each toggle change shows or hides its tab, and the current isOn is applied once so
            // the tabs match the toggles from the start.
            toggles[i].onValueChanged.AddListener(tabs[i].SetObjectActive);
            tabs[i].SetObjectActive(toggles[i].isOn);
        }
    }

    private void CreateItems()
    {
        var allItems = AllXmlParameters.itemsInfo.GetAllItems(new ItemType[] {
            ItemType.Weapon,
            ItemType.Shield,
            ItemType.Chestguard,
            ItemType.Helmet,
            ItemType.Boots }, true, true);
        foreach (var item in allItems)
        {
            Transform itemParent = GetItemParentByType(item.itemType);
            // Parented with worldPositionStays false so the prefab keeps its local layout under
            // the tab's content object.
            GameObject currentItem = Instantiate(shopItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            currentItem.transform.SetParent(itemParent, false);
            // Copied per iteration so each row's click handler buys its own item.
            string tempID = item.id;
            ShopItemScript itemScript = currentItem.GetComponent<ShopItemScript>();
            // Any value type other than Gold is shown with the crystal icon.
            Sprite valueTypeSprite = item.valueType == ValueType.Gold ? goldSprite : crystalSprite;
            Sprite itemBackground = item.itemClass == ItemClass.Bronze ? bronzeItemSprite :
                item.itemClass == ItemClass.Silver ? silverItemSprite : goldenItemSprite;
            itemScript.Init(item.id, item.price, itemBackground, valueTypeSprite, GetItemIcon(item.id),
                delegate()
                {
                    BuyItem(tempID, itemScript);
                });
        }
    }

    private void InitBoosters()
    {
        // Offers are concatenated as medicines, then shields, then rages; this order decides which
        // slot gets which offer.
        List<BoosterOfferInfo> allBoosters = new List<BoosterOfferInfo>(AllXmlParameters.shopAdditionalItemsInfo.GetAllMedicines());
        allBoosters.AddRange(AllXmlParameters.shopAdditionalItemsInfo.GetAllShields());
        allBoosters.AddRange(AllXmlParameters.shopAdditionalItemsInfo.GetAllRages());
        for (int i = 0; i < allBoosters.Count; i++)
        {
            // Stays null for value types other than Gold and Crystal.
            Sprite shopSprite = null;
            switch (allBoosters[i].valueType)
            {
                case ValueType.Gold:
                    shopSprite = goldSprite;
                    break;
                case ValueType.Crystal:
                    shopSprite = crystalSprite;
                    break;
                default: break;
            }
            allBoostersScripts[i].Init(allBoosters[i].valueType, shopSprite, allBoosters[i].price, allBoosters[i].count, allBoosters[i].boosterType);
        }
    }

    private void InitResources(ShopResourcesType resourcesType)
    {
        List<ResourcesOfferInfo> offersList = null;
        ShopResourcesScript[] resourcesScriptArray = null;
        // Only Gold and Energy select a list and a slot array; Init calls this with just those
        // two.
        switch (resourcesType)
        {
            case ShopResourcesType.Gold:
                offersList = new List<ResourcesOfferInfo>(AllXmlParameters.shopAdditionalItemsInfo.GetAllGoldOffers());
                resourcesScriptArray = allGoldsScript;
                break;
            case ShopResourcesType.Energy:
                offersList = new List<ResourcesOfferInfo>(AllXmlParameters.shopAdditionalItemsInfo.GetAllEnergyOffers());
                resourcesScriptArray = allEnergyScript;
                break;
            default: break;
        }
        for (int i = 0; i < offersList.Count; i++)
        {
            Sprite shopSprite = null;
            switch (offersList[i].valueType)
            {
                case ValueType.Gold:
                    shopSprite = goldSprite;
                    break;
                case ValueType.Crystal:
                    shopSprite = crystalSprite;
                    break;
                default: break;
            }
            resourcesScriptArray[i].Init(offersList[i].valueType, shopSprite, offersList[i].price, offersList[i].count, resourcesType);
        }
    }

    private void BuyItem(string itemID, ShopItemScript itemScript)
    {
        // Price and currency are read fresh from the item parameters rather than from the row.
        ItemParameters currentParam = AllXmlParameters.itemsInfo.GetItemParameters(itemID);
        ValueType valueType = currentParam.valueType;
        int itemPrice = currentParam.price;
        if (valueType == ValueType.Gold)
        {
            // An equal balance is enough: price 300 with 300 gold buys the item and leaves 0.
            if (itemPrice <= PlayerStickmanProfile.Gold)
            {
                AllXmlParameters.itemsInfo.BuyItem(itemID);
                PlayerStickmanProfile.RemoveGold(itemPrice);
            }
            else
            {
                MessagePopupManager.ShowNotEnoughGoldPopup();
            }
        }
        else if (valueType == ValueType.Crystal)
        {
            if (itemPrice <= PlayerStickmanProfile.Crystal)
            {
                AllXmlParameters.itemsInfo.BuyItem(itemID);
                PlayerStickmanProfile.RemoveCrystal(itemPrice);
            }
            else
            {
                MessagePopupManager.ShowNotEnoughCrystalPopup();
            }
        }
        // Runs whether or not the purchase happened, including for value types other than Gold and
        // Crystal, which buy nothing.
        itemScript.UpdateState();
    }

    private Transform GetItemParentByType(ItemType itemType)
    {
        // Rows go into the first child of the matching tab; any other type returns null.
        switch (itemType)
        {
            case ItemType.Weapon:
                return weaponTab.transform.GetChild(0);
            case ItemType.Boots:
                return bootsTab.transform.GetChild(0);
            case ItemType.Chestguard:
                return armorTab.transform.GetChild(0);
            case ItemType.Helmet:
                return helmetTab.transform.GetChild(0);
            case ItemType.Shield:
                return shieldTab.transform.GetChild(0);
            default: return null;
        }
    }

    private Sprite GetItemIcon(string itemID)
    {
        // Throws KeyNotFoundException when no sprite is named after the id.
        return iconsDictionary[itemID];
    }

    public void OpenPanel()
    {
        Init();
        thisPopup.OpenPanel(false);
    }
    public void OpenPanel(string tabName)
    {
        Init();
        // Each known name opens the popup and then turns on its toggle; an unknown name does
        // nothing, not even opening the popup.
        switch (tabName)
        {
            case weaponString: 
                thisPopup.OpenPanel(false);
                weaponToggle.isOn = true;
                break;
            case shieldString: 
                thisPopup.OpenPanel(false);
                shieldToggle.isOn = true;
                break;
            case armorString: 
                thisPopup.OpenPanel(false);
                armorToggle.isOn = true;
                break;
            case bootsString: 
                thisPopup.OpenPanel(false);
                bootsToggle.isOn = true;
                break;
            case helmetString: 
                thisPopup.OpenPanel(false);
                helmetToggle.isOn = true;
                break;
            case boosterString: 
                thisPopup.OpenPanel(false);
                boosterToggle.isOn = true;
                break;
            case energyString: 
                thisPopup.OpenPanel(false);
                energyToggle.isOn = true;
                break;
            case goldString: 
                thisPopup.OpenPanel(false);
                goldToggle.isOn = true;
                break;
            case crystalString: 
                thisPopup.OpenPanel(false);
                crystalToggle.isOn = true;
                break;
            case removeAdsString: 
                thisPopup.OpenPanel(false);
                noAdsToggle.isOn = true;
                break;
            default: break;
        }
    }

    public void OpenPanel(ItemType itemType)
    {
        // Types without a case are ignored.
        switch (itemType)
        {
            case ItemType.Boots:
                OpenPanel(bootsString);
                break;
            case ItemType.Chestguard:
                OpenPanel(armorString);
                break;
            case ItemType.Helmet:
                OpenPanel(helmetString);
                break;
            case ItemType.Weapon:
                OpenPanel(weaponString);
                break;
            case ItemType.Shield:
                OpenPanel(shieldString);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Each resource type opens its own tab; other values are ignored.
    /// </summary>
    public void OpenPanel(ShopResourcesType resourceType)
    {
        switch (resourceType)
        {
            case ShopResourcesType.Energy:
                OpenPanel(energyString);
                break;
            case ShopResourcesType.Gold:
                OpenPanel(goldString);
                break;
            case ShopResourcesType.Crystal:
                OpenPanel(crystalString);
                break;
            default: break;
        }
    }

    public void OpenNoAdsPanel()
    {
        OpenPanel(removeAdsString);
    }

    public void OpenBoosterPanel()
    {
        OpenPanel(boosterString);
    }

    public void ClosePanel()
    {
        // Init runs first so thisPopup is set before it is used.
        Init();
        thisPopup.ClosePanel();
    }
}
