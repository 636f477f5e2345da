// The game's scenes, built in code as the designer laid them out: "Menu", "Levels", "Loading",
// "Equipment" here and "Game" in Fight.cs.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    static class Scenes
    {
        /// <summary>
        /// Maps each scene name to the method that builds it; names passed to LoadScene in these
        /// builders, such as "Levels", must match one registered here.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Menu", Menu);
            Engine.RegisterScene("Levels", Levels);
            Engine.RegisterScene("Loading", Loading);
            Engine.RegisterScene("Equipment", Equipment);
            Engine.RegisterScene("Game", Fight.Build);
        }

        /// <summary>
        /// Builds the main menu around MenuStickedMan; Play asks it to load "Levels".
        /// </summary>
        static void Menu()
        {
            NTSound down, up;
            Shared.Sounds(out down, out up);
            Transform canvas = Shared.Canvas();
            MenuStickedMan main = Shared.MainObject<MenuStickedMan>(canvas, down, up);
            Ui.ClickSounds(Ui.Btn(canvas, "Play", main, "LoadScene", "Levels"), down, up);

            // MenuAnimation gets two stickman pictures placed at x −300 and 300 and two empty
            // start markers further out at −900 and 900, all on the canvas.
            MenuAnimation animation = Ui.Thing("MenuAnimation", null, Vector3.zero).AddComponent<MenuAnimation>();
            animation.LeftStickman = Ui.Picture(canvas, "LeftStickman", Ui.Blank("stickman_left")).gameObject;
            animation.LeftStickman.transform.localPosition = new Vector3(-300, 0, 0);
            animation.RightStickman = Ui.Picture(canvas, "RightStickman", Ui.Blank("stickman_right")).gameObject;
            animation.RightStickman.transform.localPosition = new Vector3(300, 0, 0);
            animation.startLeftPosition = Ui.Thing("LeftStart", canvas, new Vector3(-900, 0, 0)).transform;
            animation.startRightPosition = Ui.Thing("RightStart", canvas, new Vector3(900, 0, 0)).transform;

            // Multiplayer and MoreGames get their handlers through a persistent listener added
            // after the button exists, because the component they call is attached to the button
            // itself and so cannot exist before it.
            MultiplayerButtonScript multiplayer = Ui.Btn(canvas, "Multiplayer").gameObject.AddComponent<MultiplayerButtonScript>();
            multiplayer.GetComponent<Button>().onClick.AddPersistentListener(multiplayer, "MultiplayerButtonClick");

            // The cross-promo popup's Open button calls OpenUrl on CrossPromoPopup with a fixed
            // address and Close closes the panel; CrossPromoButton holds the popup and a Blip
            // picture on itself.
            PopupPanel crossPopup = Ui.Popup(canvas, "CrossPromo");
            CrossPromoPopup promo = crossPopup.gameObject.AddComponent<CrossPromoPopup>();
            Ui.Btn(crossPopup.transform, "Open", promo, "OpenUrl", "https://example.com/more-games");
            Ui.Btn(crossPopup.transform, "Close", crossPopup, "ClosePanel");
            CrossPromoButton cross = Ui.Btn(canvas, "MoreGames").gameObject.AddComponent<CrossPromoButton>();
            cross.GetComponent<Button>().onClick.AddPersistentListener(cross, "ButtonClick");
            cross.crossPopup = crossPopup;
            cross.blipImage = Ui.Picture(cross.transform, "Blip", Ui.Blank("blip"));

            DailyBonus(canvas);
        }

        /// <summary>
        /// Builds a five-day popup and a separate DailyBonusCheck root object that holds it; the
        /// Take button calls GetThePrize on the checker, not on the popup.
        /// </summary>
        static void DailyBonus(Transform canvas)
        {
            PopupPanel panel = Ui.Popup(canvas, "DailyBonus");
            DailyBonusPopup popup = panel.gameObject.AddComponent<DailyBonusPopup>();
            DailyBonusCheck check = Ui.Thing("DailyBonusCheck", null, Vector3.zero).AddComponent<DailyBonusCheck>();
            check.dailyPopup = popup;
            popup.allCells = new DailyBonusCell[5];
            // Cells are Day1 to Day5 at indexes 0 to 4; each lists only its back image in
            // allImages and both labels in allTextes, leaving out the icon and received mark, with
            // white as active and opaque mid-grey (0.5, 0.5, 0.5) as inactive.
            for (int i = 0; i < popup.allCells.Length; i++)
            {
                DailyBonusCell cell = Ui.Node("Day" + (i + 1), panel.transform).AddComponent<DailyBonusCell>();
                cell.dayCountText = Ui.Label(cell.transform, "Day");
                cell.prizeCountText = Ui.Label(cell.transform, "Prize");
                cell.backIconImage = Ui.Picture(cell.transform, "Back");
                cell.iconImage = Ui.Picture(cell.transform, "Icon");
                cell.recievedMark = Ui.Picture(cell.transform, "Received", Ui.Blank("received")).gameObject;
                cell.allImages = new[] { cell.backIconImage };
                cell.allTextes = new[] { cell.dayCountText, cell.prizeCountText };
                cell.activeColor = Color.white;
                cell.inactiveColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                popup.allCells[i] = cell;
            }
            // startPrizes has five entries, one per cell in day order; cyclePrizes holds two more,
            // 500 gold and 5 crystals.
            check.startPrizes = new[]
            {
                Prize(ValueType.Gold, 100), Prize(ValueType.Gold, 200), Prize(ValueType.Crystal, 2),
                Prize(ValueType.Gold, 300), Prize(ValueType.Crystal, 5)
            };
            check.cyclePrizes = new[] { Prize(ValueType.Gold, 500), Prize(ValueType.Crystal, 5) };
            Ui.Btn(panel.transform, "Take", check, "GetThePrize");
        }

        /// <summary>
        /// Every prize shares the prize_back sprite; the icon is gold for ValueType.Gold and
        /// crystal for any other value.
        /// </summary>
        static DailyBonusCheck.SingleDailyBonus Prize(ValueType value, int count)
        {
            return new DailyBonusCheck.SingleDailyBonus
            {
                value = value, count = count, backIconSprite = Ui.Blank("prize_back"),
                iconSprite = Ui.Blank(value == ValueType.Gold ? "gold" : "crystal")
            };
        }

        /// <summary>
        /// Builds the level map: one ScrollRect holding four theme backgrounds, with each level's
        /// button and the dots leading to it placed on that level's theme.
        /// </summary>
        static void Levels()
        {
            NTSound down, up;
            Shared.Sounds(out down, out up);
            Transform canvas = Shared.Canvas();
            Shared.MainObject<StickmanMain>(canvas, down, up);

            // LevelsMapController and LevelsPathController share the Map object with its
            // ScrollRect.
            GameObject map = Ui.Node("Map", canvas, typeof(ScrollRect));
            LevelsMapController mapController = map.AddComponent<LevelsMapController>();
            mapController.scrollRect = map.GetComponent<ScrollRect>();
            LevelsPathController path = map.AddComponent<LevelsPathController>();
            path.emptyCupSprite = Ui.Blank("cup_empty");
            path.bronzeCupSprite = Ui.Blank("cup_bronze");
            path.silverCupSprite = Ui.Blank("cup_silver");
            path.goldenCupSprite = Ui.Blank("cup_golden");
            path.levelButtonSprite = Ui.Blank("level_button");
            path.activeDotSprite = Ui.Blank("dot_active");
            path.inactiveDotSprite = Ui.Blank("dot_inactive");
            path.backGround = new GameObject[4];
            for (int i = 0; i < 4; i++) path.backGround[i] = Ui.Picture(map.transform, "Theme" + (i + 1), Ui.Blank("map_" + (i + 1))).gameObject;

            // dots has one entry per gap between consecutive levels, count − 1, so at least one
            // level is needed; with 5 levels it holds dots[0] to dots[3].
            int count = StickmanLevelManager.CountLevels();
            path.levelButton = new LevelButtonScript[count];
            var dots = new LevelsPathController.ImageArray[count - 1];
            for (int i = 0; i < count; i++)
            {
                // GetThemeNumber takes a 1-based level and returns a 1-based theme, which must be
                // 1 to 4 to index backGround.
                Transform theme = path.backGround[StickmanLevelManager.GetThemeNumber(i + 1) - 1].transform;
                // The dots before level i+1 are Dot{i}a and Dot{i}b, parented to that level's
                // theme and stored at i−1: for the second level (i = 1) they are Dot1a and Dot1b
                // in dots[0]. Both start with the active dot sprite.
                if (i > 0)
                {
                    dots[i - 1] = new LevelsPathController.ImageArray
                    {
                        array = new[] { Ui.Picture(theme, "Dot" + i + "a", path.activeDotSprite), Ui.Picture(theme, "Dot" + i + "b", path.activeDotSprite) }
                    };
                }
                // Level buttons get no click handler here; the level_button sprite, click sounds,
                // LevelButtonScript and an empty Cup picture are added after the button is built.
                Button button = Ui.Btn(theme, "Level" + (i + 1));
                button.GetComponent<Image>().sprite = path.levelButtonSprite;
                Ui.ClickSounds(button, down, up);
                LevelButtonScript level = button.gameObject.AddComponent<LevelButtonScript>();
                level.cupImage = Ui.Picture(button.transform, "Cup", path.emptyCupSprite);
                path.levelButton[i] = level;
            }
            // The finished dots array goes to the path under the name alldots.
            Ui.Set(path, "alldots", dots);
        }

        /// <summary>
        /// The loading scene has no sounds or camera, only a Dummy on Main with a progress bar and
        /// label on the canvas.
        /// </summary>
        static void Loading()
        {
            Transform canvas = Shared.Canvas();
            Dummy dummy = Ui.Thing("Main", null, Vector3.zero).AddComponent<Dummy>();
            dummy.progressBar = Ui.Bar(canvas, "Progress");
            dummy.progressLabel = Ui.Label(canvas, "ProgressLabel");
        }

        /// <summary>
        /// Builds the equipment screen around EquipmentScene: stat views, the doll with its item
        /// images, five slot buttons and one item popup per slot.
        /// </summary>
        static void Equipment()
        {
            NTSound down, up;
            Shared.Sounds(out down, out up);
            Shared.MainCamera(new Vector3(0, 0, -10));
            Transform canvas = Shared.Canvas();
            EquipmentScene main = Shared.MainObject<EquipmentScene>(canvas, down, up);
            main.backgroundImage = Ui.Picture(canvas, "Background", Ui.Blank("equipment_back"));

            main.attackView = Ui.StatView(canvas, "Attack");
            main.defenceView = Ui.StatView(canvas, "Defence");
            main.rageView = Ui.StatView(canvas, "Rage");
            main.healthView = Ui.StatView(canvas, "Health");
            main.speedView = Ui.StatView(canvas, "Speed");
            main.blockView = Ui.StatView(canvas, "Block");

            GameObject doll = Ui.Node("Doll", canvas);
            main.dollFrame = doll.AddComponent<Image>();
            main.dollFrame.sprite = Ui.Blank("doll_frame");
            main.avatarFrame = (RectTransform)Ui.Node("AvatarFrame", doll.transform).transform;
            // AvatarFrame is a child of Doll, sized 2 by 2.
            main.avatarFrame.sizeDelta = new Vector2(2, 2);
            DollViewController dollView = doll.AddComponent<DollViewController>();
            dollView.helmetImage = Ui.Picture(doll.transform, "Helmet");
            dollView.chestguardImage = Ui.Picture(doll.transform, "Chestguard");
            dollView.leftBootImage = Ui.Picture(doll.transform, "LeftBoot");
            dollView.rightBootImage = Ui.Picture(doll.transform, "RightBoot");
            dollView.leftHandImage = Ui.Picture(doll.transform, "LeftHand");
            dollView.rightHandImage = Ui.Picture(doll.transform, "RightHand");
            // clothSprites come in five groups of three, sword, shield, armor, helmet and boots,
            // each ordered bronze, silver, gold; the slot icon arrays below use the same tier
            // order.
            dollView.clothSprites = Ui.Blanks("sword_bronze", "sword_silver", "sword_gold", "shield_bronze", "shield_silver", "shield_gold",
                "armor_bronze", "armor_silver", "armor_gold", "helmet_bronze", "helmet_silver", "helmet_gold",
                "boots_bronze", "boots_silver", "boots_gold");
            main.dollView = dollView;

            EquipmentButtonsController buttons = Ui.Node("Slots", canvas).AddComponent<EquipmentButtonsController>();
            buttons.weaponIcons = Ui.Blanks("sword_bronze", "sword_silver", "sword_gold");
            buttons.shieldIcons = Ui.Blanks("shield_bronze", "shield_silver", "shield_gold");
            buttons.helmetIcons = Ui.Blanks("helmet_bronze", "helmet_silver", "helmet_gold");
            buttons.chestguardIcons = Ui.Blanks("armor_bronze", "armor_silver", "armor_gold");
            buttons.bootsIcons = Ui.Blanks("boots_bronze", "boots_silver", "boots_gold");
            // One item prefab is built here and shared by all five popups.
            GameObject itemPrefab = EquipmentItemPrefab();
            // Builds the popup for one body part, named after it plus Items, with a List scroll
            // view whose Items child is the parent for entries, and active and inactive back
            // sprites for each of the three tiers.
            System.Func<string, BodyPart, EquipmentPopupController> slot = (name, part) =>
            {
                PopupPanel panel = Ui.Popup(canvas, name + "Items");
                EquipmentPopupController popup = panel.gameObject.AddComponent<EquipmentPopupController>();
                popup.bodyPart = part;
                popup.itemPrefab = itemPrefab;
                popup.scrollRect = Ui.Node("List", panel.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
                popup.itemsParent = (RectTransform)Ui.Node("Items", popup.scrollRect.transform).transform;
                popup.bronzeActiveBack = Ui.Blank("slot_bronze_active");
                popup.bronzeInactiveBack = Ui.Blank("slot_bronze");
                popup.silverActiveBack = Ui.Blank("slot_silver_active");
                popup.silverInactiveBack = Ui.Blank("slot_silver");
                popup.goldenActiveBack = Ui.Blank("slot_golden_active");
                popup.goldenInactiveBack = Ui.Blank("slot_golden");
                Ui.Btn(panel.transform, "Close", popup, "ClosePanel");
                return popup;
            };
            buttons.headPopup = slot("Head", BodyPart.Head);
            buttons.chestPopup = slot("Chest", BodyPart.Chest);
            buttons.legsPopup = slot("Legs", BodyPart.Legs);
            buttons.leftHandPopup = slot("LeftHand", BodyPart.LeftHand);
            buttons.rightHandPopup = slot("RightHand", BodyPart.RightHand);
            buttons.headButton = Ui.Btn(buttons.transform, "Head");
            buttons.chestButton = Ui.Btn(buttons.transform, "Chest");
            buttons.legsButton = Ui.Btn(buttons.transform, "Legs");
            buttons.leftHandButton = Ui.Btn(buttons.transform, "LeftHand");
            buttons.rightHandButton = Ui.Btn(buttons.transform, "RightHand");
            // Click sounds go only to the buttons found under Slots at this point, which are the
            // five slot buttons.
            foreach (Button button in buttons.GetComponentsInChildren<Button>()) Ui.ClickSounds(button, down, up);
            main.buttonsController = buttons;
        }

        /// <summary>
        /// The item template has a Button, a back Image and a CanvasGroup on its root, with Icon
        /// and Info children, and is made a prefab before it is returned.
        /// </summary>
        static GameObject EquipmentItemPrefab()
        {
            GameObject prefab = Ui.Node("EquipmentItem", null);
            prefab.AddComponent<Button>();
            EquipmentItemScript item = prefab.AddComponent<EquipmentItemScript>();
            item.backImage = prefab.AddComponent<Image>();
            item.image = Ui.Picture(prefab.transform, "Icon");
            item.infoButton = Ui.Btn(prefab.transform, "Info");
            item.canvasGroup = prefab.AddComponent<CanvasGroup>();
            Engine.MakePrefab(prefab);
            return prefab;
        }
    }
}
