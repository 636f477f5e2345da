// The parts that several scenes hold: the main object, music, click sounds, the top panel, the
// shop (with the in-app shop), the settings popup and the message popups.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Shared is a static helper that builds, in code, the objects and popups that several scenes
    /// use.
    /// </summary>
    static class Shared
    {
        /// <summary>The UI root.</summary>
        public static Transform Canvas()
        {
            return Ui.Node("Canvas", null, typeof(Canvas)).transform;
        }

        public static Camera MainCamera(Vector3 position)
        {
            GameObject go = Ui.Thing("Main Camera", null, position);
            // Camera.main looks for the first enabled camera tagged MainCamera, so without this
            // tag it would not find this one.
            go.tag = "MainCamera";
            return go.AddComponent<Camera>();
        }

        /// <summary>Background music (kept across scenes by NTMusic) and the button sounds.</summary>
        public static void Sounds(out NTSound down, out NTSound up)
        {
            GameObject music = Ui.Thing("Music", null, Vector3.zero);
            music.AddComponent<AudioSource>().clip = Ui.Clip("music");
            // The clip is set before NTMusic is added because AddComponent runs Awake at once on
            // an active object, so anything NTMusic reads in Awake already sees the clip.
            music.AddComponent<NTMusic>();
            Transform sounds = Ui.Thing("Sounds", null, Vector3.zero).transform;
            down = Ui.Sound(sounds, "ButtonDown");
            up = Ui.Sound(sounds, "ButtonUp");
        }

        /// <summary>The scene's main object with the top panel, shop and settings it drives.</summary>
        public static T MainObject<T>(Transform canvas, NTSound down, NTSound up) where T : StickmanMain
        {
            T main = Ui.Thing("Main", null, Vector3.zero).AddComponent<T>();
            main.topPanel = TopPanel(canvas, down, up);
            main.shopPopup = Shop(canvas, down, up);
            main.settingsPopup = Settings(canvas, down, up);
            // This must come after Shop. Messages finds the AmazonShop object by name, which Shop
            // creates through InAppShop, and takes its message and progress popups from it.
            Messages(canvas, main.shopPopup);
            return main;
        }

        static TopPanelController TopPanel(Transform canvas, NTSound down, NTSound up)
        {
            GameObject panel = Ui.Node("TopPanel", canvas);
            TopPanelController top = panel.AddComponent<TopPanelController>();
            // Handlers are given as method names in strings, which the compiler does not check
            // against TopPanelController. Renaming a handler means changing these strings too.
            top.homebuttonImage = Ui.Btn(panel.transform, "Home", top, "HomeButtonHandler").GetComponent<Image>();
            top.shopButtonImage = Ui.Btn(panel.transform, "Shop", top, "ShopButtonHandler").GetComponent<Image>();
            top.equipmentButtonImage = Ui.Btn(panel.transform, "Equipment", top, "EquipmentButtonHandler").GetComponent<Image>();
            top.settingsButtonImage = Ui.Btn(panel.transform, "Settings", top, "SettingsButtonHandler").GetComponent<Image>();
            // AddCrystal has no image field and no active or inactive sprites, so only the four
            // page buttons switch sprites.
            Ui.Btn(panel.transform, "AddCrystal", top, "CrystalButtonHandler");
            top.homeActiveSprite = Ui.Blank("home_active");
            top.homeInactiveSprite = Ui.Blank("home");
            top.shopActiveSprite = Ui.Blank("shop_active");
            top.shopInactiveSprite = Ui.Blank("shop");
            top.equipmentActiveSprite = Ui.Blank("equipment_active");
            top.equipmentInactiveSprite = Ui.Blank("equipment");
            top.settingsActiveSprite = Ui.Blank("settings_active");
            top.settingsInactiveSprite = Ui.Blank("settings");
            // This runs after all five buttons exist. GetComponentsInChildren without true skips
            // buttons on inactive objects.
            foreach (Button button in panel.GetComponentsInChildren<Button>()) Ui.ClickSounds(button, down, up);

            Ui.Label(panel.transform, "Gold").gameObject.AddComponent<GoldLabel>();
            Ui.Label(panel.transform, "Crystal").gameObject.AddComponent<CrystalLabel>();

            ExpierenceView experience = Ui.Node("Experience", panel.transform).AddComponent<ExpierenceView>();
            experience.expierenceProgressBar = Ui.Bar(experience.transform, "Progress");
            experience.stickmanLevel = Ui.Label(experience.transform, "Level");

            EnergyImageView energy = Ui.Node("Energy", panel.transform).AddComponent<EnergyImageView>();
            // There are five points, Point1 to Point5. Their names count from 1 while the array
            // counts from 0.
            energy.points = new Image[5];
            for (int i = 0; i < energy.points.Length; i++) energy.points[i] = Ui.Picture(energy.transform, "Point" + (i + 1), Ui.Blank("energy_point"));
            energy.cross = Ui.Picture(energy.transform, "Cross", Ui.Blank("energy_cross"));
            return top;
        }

        static StickmanShopPopup Shop(Transform canvas, NTSound down, NTSound up)
        {
            PopupPanel panel = Ui.Popup(canvas, "Shop");
            StickmanShopPopup shop = panel.gameObject.AddComponent<StickmanShopPopup>();
            // Shows or hides the remove-ads tab each time the shop opens.
            panel.onOpenPanel.AddPersistentListener(shop, "UpdateInAppButtons");
            Ui.Btn(panel.transform, "Close", shop, "ClosePanel");
            shop.bronzeItemSprite = Ui.Blank("item_bronze");
            shop.silverItemSprite = Ui.Blank("item_silver");
            shop.goldenItemSprite = Ui.Blank("item_golden");
            shop.crystalSprite = Ui.Blank("crystal");
            shop.goldSprite = Ui.Blank("gold");
            shop.weaponIcons = Ui.Blanks("sword_bronze", "sword_silver", "sword_gold");
            shop.shieldIcons = Ui.Blanks("shield_bronze", "shield_silver", "shield_gold");
            shop.bodyClothIcons = Ui.Blanks("armor_bronze", "armor_silver", "armor_gold");
            shop.helmetIcons = Ui.Blanks("helmet_bronze", "helmet_silver", "helmet_gold");
            shop.bootsIcons = Ui.Blanks("boots_bronze", "boots_silver", "boots_gold");
            shop.shopItemPrefab = ShopItemPrefab();

            // All tabs share one ToggleGroup, so turning one on turns the others off. Weapon is
            // the only one that starts on.
            Transform toggles = Ui.Node("Tabs", panel.transform, typeof(ToggleGroup)).transform;
            ToggleGroup group = toggles.GetComponent<ToggleGroup>();
            Func<string, bool, Toggle> tab = (name, on) => Ui.Switch(toggles, name, group, on);
            shop.weaponToggle = tab("Weapon", true);
            shop.shieldToggle = tab("Shield", false);
            shop.armorToggle = tab("Armor", false);
            shop.helmetToggle = tab("Helmet", false);
            shop.bootsToggle = tab("Boots", false);
            shop.boosterToggle = tab("Boosters", false);
            shop.energyToggle = tab("Energy", false);
            shop.goldToggle = tab("Gold", false);
            shop.crystalToggle = tab("Crystal", false);
            shop.noAdsToggle = tab("NoAds", false);

            Func<string, TabObject> page = name =>
            {
                // Items is added as the page's first child, and the offer slots below reach it
                // with GetChild(0). Nothing may be added to a page ahead of it.
                TabObject tabObject = Ui.Node(name, panel.transform, typeof(ScrollRect)).AddComponent<TabObject>();
                Ui.Node("Items", tabObject.transform);
                return tabObject;
            };
            shop.weaponTab = page("WeaponTab");
            shop.shieldTab = page("ShieldTab");
            shop.armorTab = page("ArmorTab");
            shop.helmetTab = page("HelmetTab");
            shop.bootsTab = page("BootsTab");
            shop.boosterTab = page("BoostersTab");
            shop.energyTab = page("EnergyTab");
            shop.goldTab = page("GoldTab");
            shop.crystalTab = page("CrystalTab");
            shop.noAdsTab = page("NoAdsTab");

            // Slot names count from 1: Booster1 to Booster6, Gold1 to Gold3, Energy1 and Energy2.
            shop.allBoostersScripts = new ShopBoosterScript[6];
            for (int i = 0; i < 6; i++) shop.allBoostersScripts[i] = Offer<ShopBoosterScript>(shop.boosterTab.transform.GetChild(0), "Booster" + (i + 1));
            shop.allGoldsScript = new ShopResourcesScript[3];
            for (int i = 0; i < 3; i++) shop.allGoldsScript[i] = Offer<ShopResourcesScript>(shop.goldTab.transform.GetChild(0), "Gold" + (i + 1));
            shop.allEnergyScript = new ShopResourcesScript[2];
            for (int i = 0; i < 2; i++) shop.allEnergyScript[i] = Offer<ShopResourcesScript>(shop.energyTab.transform.GetChild(0), "Energy" + (i + 1));

            // The array is empty rather than null. The crystal tab gets no slots here, only the
            // BuyCrystals button that InAppShop adds.
            shop.allCrystalScript = new InAppButtonScript[0];
            // This button is made before InAppShop, which takes it as its first non-consumable.
            shop.removeAdsButton = InAppButton(shop.noAdsTab.transform.GetChild(0), "RemoveAds");
            InAppShop(canvas, shop.crystalTab.transform.GetChild(0), shop.removeAdsButton.button);
            // Passing true also reaches buttons on inactive objects. This runs after InAppShop so
            // that BuyCrystals and RemoveAds get sounds too.
            foreach (Button button in panel.GetComponentsInChildren<Button>(true)) Ui.ClickSounds(button, down, up);
            return shop;
        }

        static GameObject ShopItemPrefab()
        {
            GameObject prefab = Ui.Node("ShopItem", null);
            ShopItemScript item = prefab.AddComponent<ShopItemScript>();
            item.backImage = prefab.AddComponent<Image>();
            item.iconImage = Ui.Picture(prefab.transform, "Icon");
            item.valueImage = Ui.Picture(prefab.transform, "Value");
            item.priceText = Ui.Label(prefab.transform, "Price");
            item.buyButton = Ui.Btn(prefab.transform, "Buy");
            item.infoButton = Ui.Btn(prefab.transform, "Info");
            item.boughtMark = Ui.Picture(prefab.transform, "Bought", Ui.Blank("bought")).gameObject;
            Engine.MakePrefab(prefab);
            return prefab;
        }

        /// <summary>A booster or resources offer slot: the currency, price, count and Buy.</summary>
        static T Offer<T>(Transform parent, string name) where T : Component
        {
            GameObject go = Ui.Node(name, parent);
            T offer = go.AddComponent<T>();
            // Fields are set by name. Both ShopBoosterScript and ShopResourcesScript declare
            // valueImage, priceText, countText and buyButton, and the compiler does not catch a
            // renamed field there.
            Ui.Set(offer, "valueImage", Ui.Picture(go.transform, "Value"));
            Ui.Set(offer, "priceText", Ui.Label(go.transform, "Price"));
            Ui.Set(offer, "countText", Ui.Label(go.transform, "Count"));
            Ui.Set(offer, "buyButton", Ui.Btn(go.transform, "Buy"));
            return offer;
        }

        static InAppButtonScript InAppButton(Transform parent, string name)
        {
            Button button = Ui.Btn(parent, name);
            InAppButtonScript script = button.gameObject.AddComponent<InAppButtonScript>();
            script.button = button;
            // This is read before BuyText is added, so it cannot return the BuyText label. It
            // finds a Text from Ui.Btn under the button, or null if there is none.
            script.price = button.GetComponentInChildren<Text>();
            script.buyText = Ui.Label(button.transform, "BuyText", "Buy");
            return script;
        }

        /// <summary>
        /// The in-app shop: opened from the shop's crystal tab; the Amazon store's consumables and
        /// full pack sit in its Amazon panel, remove-ads in the shop's tab.
        /// </summary>
        static void InAppShop(Transform canvas, Transform crystalTab, Button removeAds)
        {
            PopupPanel panel = Ui.Popup(canvas, "InAppShop");
            InAppShopChoose choose = panel.gameObject.AddComponent<InAppShopChoose>();
            // On an object of its own: the popup's object is inactive until the shop opens.
            AmazonInAppShop amazon = Ui.Thing("AmazonShop", null, Vector3.zero).AddComponent<AmazonInAppShop>();
            Ui.Btn(panel.transform, "Close", panel, "ClosePanel");
            choose.iOSPanel = Ui.Node("iOS", panel.transform);
            choose.amazonPanel = Ui.Node("Amazon", panel.transform);
            amazon.choseScript = choose;
            amazon.shop = panel;
            amazon.shopButton = Ui.Btn(crystalTab, "BuyCrystals");
            amazon.consumablePurchaseButton = new[] { "Heal_x3", "Shield_x3", "Power_x3", "Energy_x3", "FullPack" }
                .Select(name => Ui.Btn(choose.amazonPanel.transform, name)).ToArray();
            // The RemoveAds button sits in the shop's NoAds tab, while the other non-consumable
            // sits in this popup's Amazon panel.
            amazon.nonConsumableButton = new[] { removeAds, Ui.Btn(choose.amazonPanel.transform, "FullPack_NoAds") };
            amazon.restoreButton = Ui.Btn(choose.amazonPanel.transform, "Restore", amazon, "RestorePurchase");
            amazon.purchaseProgress = Ui.Popup(canvas, "PurchaseProgress");
            Ui.Label(amazon.purchaseProgress.transform, "Text", "Please wait...");
            // Messages reuses this popup and purchaseProgress for its in-app and progress
            // messages, so each exists only once.
            amazon.messagePopup = MessageBox(canvas, "InAppMessage");
        }

        static PurchaceMessagePopup MessageBox(Transform canvas, string name)
        {
            PopupPanel panel = Ui.Popup(canvas, name);
            PurchaceMessagePopup message = panel.gameObject.AddComponent<PurchaceMessagePopup>();
            message.panel = panel;
            message.message = Ui.Label(panel.transform, "Message");
            // Ok calls ClosePanel on the PopupPanel itself, not on the PurchaceMessagePopup.
            Ui.Btn(panel.transform, "Ok", panel, "ClosePanel");
            return message;
        }

        static SettingsPopup Settings(Transform canvas, NTSound down, NTSound up)
        {
            PopupPanel panel = Ui.Popup(canvas, "SettingsPopup");
            SettingsPopup settings = panel.gameObject.AddComponent<SettingsPopup>();
            SoundPanel sound = panel.gameObject.AddComponent<SoundPanel>();
            sound.toggleMode = SoundPanel.ToggleMode.SpriteSwap;
            sound.soundOn = Ui.Blank("sound_on");
            sound.soundOff = Ui.Blank("sound_off");
            sound.musicOn = Ui.Blank("music_on");
            sound.musicOff = Ui.Blank("music_off");
            // A null group leaves the sound and music toggles independent of each other.
            sound.soundToggle = Ui.Switch(panel.transform, "SoundToggle", null, true);
            sound.soundSlider = Ui.Bar(panel.transform, "SoundSlider");
            sound.musicToggle = Ui.Switch(panel.transform, "MusicToggle", null, true);
            sound.musicSlider = Ui.Bar(panel.transform, "MusicSlider");
            // In this popup only Close gets click sounds.
            Ui.ClickSounds(Ui.Btn(panel.transform, "Close", settings, "ClosePanel"), down, up);
            return settings;
        }

        static void Messages(Transform canvas, StickmanShopPopup shop)
        {
            MessagePopupManager manager = Ui.Thing("Messages", null, Vector3.zero).AddComponent<MessagePopupManager>();
            manager.notEnoughEnergyPopup = NotEnough(canvas, "NotEnoughEnergy", "Not enough energy");
            manager.notEnoughGoldPopup = NotEnough(canvas, "NotEnoughGold", "Not enough gold");
            manager.notEnoughCrystalPopup = NotEnough(canvas, "NotEnoughCrystal", "Not enough crystals");
            manager.simpleMessagePopup = MessageBox(canvas, "Message");
            // GameObject.Find searches only active objects by name, and AmazonShop is found
            // because it is not under the inactive popup. If it is missing, GetComponent on null
            // throws; if several exist, any one of them may be returned.
            AmazonInAppShop amazon = GameObject.Find("AmazonShop").GetComponent<AmazonInAppShop>();
            manager.inAppMessagePopup = amazon.messagePopup;
            manager.purchaseProgressPopup = amazon.purchaseProgress;
            manager.shopItemInfoMessage = ItemInfo(canvas);
        }

        static MessagePopup NotEnough(Transform canvas, string name, string text)
        {
            PopupPanel panel = Ui.Popup(canvas, name);
            MessagePopup popup = panel.gameObject.AddComponent<MessagePopup>();
            popup.panel = panel;
            popup.currentMessage = Ui.Label(panel.transform, "Message", text);
            popup.BuyButton = Ui.Btn(panel.transform, "Buy");
            Ui.Btn(panel.transform, "Close", panel, "ClosePanel");
            return popup;
        }

        static ShopItemInfoMessage ItemInfo(Transform canvas)
        {
            PopupPanel panel = Ui.Popup(canvas, "ItemInfo");
            ShopItemInfoMessage info = panel.gameObject.AddComponent<ShopItemInfoMessage>();
            Transform t = panel.transform;
            info.popup = panel;
            info.iconBack = Ui.Picture(t, "IconBack");
            info.icon = Ui.Picture(t, "Icon");
            info.bronzeIconSprite = Ui.Blank("item_bronze");
            info.silverIconSprite = Ui.Blank("item_silver");
            info.goldIconSprite = Ui.Blank("item_golden");
            info.priceIcon = Ui.Picture(t, "PriceIcon");
            info.price = Ui.Label(t, "Price");
            info.coinSprite = Ui.Blank("gold");
            info.crystalSprite = Ui.Blank("crystal");
            info.buyButton = Ui.Btn(t, "Buy");
            info.boughtMark = Ui.Picture(t, "Bought", Ui.Blank("bought")).gameObject;
            Func<string, ItemSingleBonus> bonus = name =>
            {
                ItemSingleBonus single = Ui.Node(name, t).AddComponent<ItemSingleBonus>();
                single.text = Ui.Label(single.transform, "Value");
                return single;
            };
            info.attackBonus = bonus("Attack");
            info.defenceBonus = bonus("Defence");
            info.maxHealthBonus = bonus("Health");
            info.maxSpeedBonus = bonus("Speed");
            info.kritBonus = bonus("Rage");
            info.blockBonus = bonus("Block");
            Ui.Btn(t, "Close", info, "ClosePanel");
            return info;
        }
    }
}
