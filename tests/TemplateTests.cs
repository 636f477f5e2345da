/*
 * Tests the template's components by building each scene in code. Scene registers a builder under
 * the name "T", starts it and advances one frame. Node, Canvas, Label and Btn create UI objects
 * whose names form the paths that Run, Shown and Text look up. Every sound the engine plays is
 * recorded by clip name in the sounds list, so the audio tests compare names in play order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using TemplateExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 14: the template's parts that no scene of the game holds. Each test builds their objects
    /// as a scene would (fields set before Awake), loads that scene and checks what it shows.
    /// </summary>
    public class TemplateTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each test, so this list starts empty in every
        /// test.
        /// </summary>
        readonly List<string> sounds = new List<string>();

        public TemplateTests()
        {
            Engine.SoundPlayed += (source, clip, loop) => sounds.Add(clip.name);
        }

        /// <summary>
        /// Every test reuses the scene name "T". The single frame after StartScene lets the scene's
        /// start-up run before the test looks at it.
        /// </summary>
        static void Scene(Action build)
        {
            Engine.RegisterScene("T", build);
            Engine.StartScene("T");
            Host.Frame();
        }

        /// <summary>
        /// Every node gets a RectTransform so UI components can sit on it. SetParent with false
        /// keeps the node's local position and scale, and a null parent leaves the node at the
        /// root.
        /// </summary>
        static GameObject Node(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>
        /// The node name "Canvas" is the first segment of every path the tests click or query.
        /// </summary>
        static Transform Canvas() { return Node("Canvas", null, typeof(Canvas)).transform; }

        static Text Label(Transform parent, string name) { return Node(name, parent).AddComponent<Text>(); }

        static Button Btn(Transform parent, string name) { return Node(name, parent, typeof(Image)).AddComponent<Button>(); }

        static Sprite Blank(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// The AudioClip is named after the sound, and that name is what the SoundPlayed handler
        /// adds to sounds.
        /// </summary>
        static NTSound Sound(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<AudioSource>().clip = new AudioClip { name = name };
            return go.AddComponent<NTSound>();
        }

        [Fact]
        public void SettingsShowsTheKeptControlSchemeAndKeepsTheNewChoice()
        {
            // The scheme is saved before the scene starts, so Settings starts from Joystick and
            // its toggles must reflect that.
            PlayerPrefs.SetInt("controllerType", (int)ControllerType.Joystick);
            Settings settings = null;
            Scene(() =>
            {
                ToggleGroup group = Node("Controls", null, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
                settings = new GameObject("Settings").AddComponent<Settings>();
                Func<string, string, Toggle> choice = (name, method) =>
                {
                    Toggle toggle = Node(name, group.transform).AddComponent<Toggle>();
                    toggle.group = group;
                    // Each toggle's change event calls a Settings method passed by name:
                    // JoystickSelect or FingerSelect.
                    toggle.onValueChanged.AddPersistentListener(settings, method);
                    return toggle;
                };
                settings.IsJoystick = choice("Joystick", "JoystickSelect");
                settings.IsHand = choice("Hand", "FingerSelect");
            });

            Assert.True(settings.IsJoystick.isOn);
            Assert.False(settings.IsHand.isOn);

            // Because both toggles share the group, clicking Hand turns Joystick off. The Finger
            // scheme is then saved under the same key.
            Run("click Controls/Hand");

            Assert.False(settings.IsJoystick.isOn);
            Assert.Equal((int)ControllerType.Finger, PlayerPrefs.GetInt("controllerType"));
        }

        [Fact]
        public void LevelsSimpleOpensTheAvailableLevelsAndLoadsTheChosenOne()
        {
            // Only level 1 is marked available, yet levels 0 and 1 both come out interactable.
            // Level 2 is locked and dimmed to alpha 0.5.
            PlayerPrefs.SetInt("level1_available", 1);
            // Stage is registered with an empty builder so the level buttons have a scene to load.
            Engine.RegisterScene("Stage", () => { });
            Button[] buttons = null;
            Scene(() =>
            {
                Transform canvas = Canvas();
                LevelsSimple levels = new GameObject("Levels").AddComponent<LevelsSimple>();
                levels.gameScene = "Stage";
                levels.levelButtons = buttons = new[] { Btn(canvas, "Level0"), Btn(canvas, "Level1"), Btn(canvas, "Level2") };
            });

            Assert.Equal(3, LevelManager.instance.levelsTotal);
            Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.interactable));
            Assert.Equal(new[] { 1f, 1f, 0.5f }, buttons.Select(b => b.GetComponent<CanvasGroup>().alpha));

            // Clicking the locked level leaves the test scene "T" in place. Clicking level 1 loads
            // Stage and records 1 as the current level.
            Run("click Canvas/Level2");
            Assert.Equal("T", SceneName);
            Run("click Canvas/Level1");
            Assert.Equal("Stage", SceneName);
            Assert.Equal(1, LevelManager.instance.currentLevel);
        }

        /// <summary>A Game with a finish popup of type T (set up by setup), a pause popup and a shop.</summary>
        static T FinishScene<T>(Action<T> setup = null) where T : FinishPopup
        {
            T finish = null;
            Scene(() =>
            {
                Transform canvas = Canvas();
                Game game = new GameObject("Main").AddComponent<Game>();
                GameObject panel = Node("Finish", canvas, typeof(PopupPanel));
                finish = panel.AddComponent<T>();
                finish.resultLabel = Label(panel.transform, "Result");
                game.finishPopup = panel.GetComponent<PopupPanel>();
                game.pausePopup = Node("Pause", canvas).AddComponent<PopupPanel>();
                // The shop object is deactivated before its components are added. Unity then
                // delays their Awake until the object is activated, so the shop starts closed.
                GameObject shop = Node("Shop", canvas);
                shop.SetActive(false);
                shop.AddComponent<PopupPanel>();
                game.shopPopup = shop.AddComponent<StickmanShopPopup>();
                // Setup runs inside the scene builder, so the extra fields it sets on the popup
                // are in place before the scene starts.
                if (setup != null) setup(finish);
            });
            return finish;
        }

        [Fact]
        public void InvokeFinishFillsTheStarPopupAndLightsTheBestStarsOnceOpen()
        {
            // The best result stored for level 0 is 2 stars, so the popup should light the first
            // two of its three stars.
            PlayerPrefs.SetInt("level0_stars", 2);
            Sprite on = Blank("star_on"), off = Blank("star_off");
            StarFinishPopup popup = FinishScene<StarFinishPopup>(p =>
            {
                p.starBoard = Node("Stars", p.transform).AddComponent<StarBoard>();
                for (int i = 0; i < 3; i++)
                {
                    GameObject star = Node("Star" + i, p.starBoard.transform, typeof(Image));
                    star.GetComponent<Image>().sprite = off;
                    FinishStar script = star.AddComponent<FinishStar>();
                    // ActiveStar is a non-public field, so it is set through reflection to the lit
                    // sprite. Every star starts with the unlit sprite.
                    typeof(FinishStar).GetField("ActiveStar", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, on);
                }
            });

            // With a 0.5 s delay, the result text is filled at once but the panel stays hidden. It
            // is showing after 0.6 s, with the stars on, on, off.
            Game.instance.InvokeFinish(0.5f, true);

            Assert.Equal("You win!", popup.resultLabel.text);
            Assert.False(popup.panel.isShowing);
            Host.Wait(0.6f);
            Assert.True(popup.panel.isShowing);
            Assert.Equal(new[] { on, on, off }, popup.starBoard.GetComponentsInChildren<Image>().Select(i => i.sprite));
        }

        [Fact]
        public void InvokeFinishFillsTheRecordPopupWithScoreAndHighscore()
        {
            // The score 7 and highscore 9 set here are the values the record popup's labels must
            // show.
            LevelManager.instance.currentLevel = 3;
            BaseProfile.instance.score = 7;
            BaseProfile.instance.highscore = 9;
            RecordFinishPopup popup = FinishScene<RecordFinishPopup>(p =>
            {
                p.scoreLabel = Label(p.transform, "Score");
                p.highscoreLabel = Label(p.transform, "Highscore");
            });

            // A zero delay plus one frame is enough for the losing popup to open with "You lose".
            Game.instance.InvokeFinish(0f, false);
            Host.Frame();

            Assert.True(popup.panel.isShowing);
            Assert.Equal("You lose", popup.resultLabel.text);
            Assert.Equal("7", popup.scoreLabel.text);
            Assert.Equal("9", popup.highscoreLabel.text);
        }

        [Fact]
        public void InvokeFinishOpensThePlainPopupAndRefusesPauseWhilePending()
        {
            FinishPopup popup = FinishScene<FinishPopup>();

            // The pause is requested while the finish is still pending, and a focus event follows.
            // Once the finish popup has opened, the pause popup must still be closed.
            Game.instance.InvokeFinish(0.5f, true);
            Game.instance.InvokePause(0f);
            Run("focus");
            Host.Wait(0.6f);

            Assert.Equal("You win!", popup.resultLabel.text);
            Assert.True(popup.panel.isShowing);
            Assert.False(Game.instance.pausePopup.isShowing);
        }

        [Fact]
        public void AcceptBuyWindowShowsTheItemAndBuysItForItsPrice()
        {
            // The balances are 400 gold and 50 crystals, so buying the 350-gold sword leaves 50
            // gold and leaves the crystals untouched.
            PlayerStickmanProfile.Gold = 400;
            PlayerStickmanProfile.Crystal = 50;
            AcceptBuyWindow window = null;
            Scene(() =>
            {
                Transform canvas = Canvas();
                window = Node("Accept", canvas).AddComponent<AcceptBuyWindow>();
                Transform t = window.transform;
                window.tabs = Node("Tabs", canvas);
                window.iconImage = Node("Icon", t).AddComponent<Image>();
                window.value = Node("Value", t).AddComponent<Image>();
                window.price = Label(t, "Price");
                foreach (string stat in new[] { "attack", "defence", "health", "rage", "block", "speed" })
                {
                    GameObject row = Node(stat, t);
                    Slider slider = Node("Slider", row.transform).AddComponent<Slider>();
                    slider.maxValue = 100;
                    // The slider and value fields are looked up by name (stat + "Slider", stat +
                    // "Value") as public fields. Each stat row therefore needs matching fields on
                    // AcceptBuyWindow.
                    typeof(AcceptBuyWindow).GetField(stat + "Slider").SetValue(window, slider);
                    typeof(AcceptBuyWindow).GetField(stat + "Value").SetValue(window, Label(row.transform, "Value"));
                }
                window.buyButton = Btn(t, "Buy");
                window.buyButton.onClick.AddPersistentListener(window, "OnBuyClick");
                // The window starts inactive. Activate shows it, hides the tabs and fills the
                // price and the stat rows.
                window.gameObject.SetActive(false);
            });

            // sword_silver: 350 gold, attack 6, rage 2.
            window.Activate(AllXmlParameters.itemsInfo.GetItemParameters("sword_silver"), Blank("sword_silver"), Blank("gold"));

            Assert.False(Shown("Canvas/Tabs"));
            Assert.Equal("350", Text("Canvas/Accept/Price"));
            Assert.Equal("+6", Text("Canvas/Accept/attack/Value"));
            Assert.Equal("+2", Text("Canvas/Accept/rage/Value"));
            // The defence row is hidden because defence is not one of the sword's stats. The
            // attack slider takes the raw value 6 on its 0–100 scale.
            Assert.False(Shown("Canvas/Accept/defence"));
            Assert.Equal(6f, window.attackSlider.value);
            Assert.True(window.buyButton.interactable);

            // Buying marks the item bought, closes the window and brings the tabs back.
            Run("click Canvas/Accept/Buy");

            Assert.Equal(50, PlayerStickmanProfile.Gold);
            Assert.Equal(50, PlayerStickmanProfile.Crystal);
            Assert.True(AllXmlParameters.itemsInfo.GetItemParameters("sword_silver").isBought);
            Assert.False(Shown("Canvas/Accept"));
            Assert.True(Shown("Canvas/Tabs"));
        }

        [Fact]
        public void MyEquipmentPopupShowsTheGoldAgainOnEachOpenAndGoesBackToLevels()
        {
            // The gold is 120 when the scene starts. After it changes to 300, reopening the panel
            // must refresh the label.
            BaseProfile.instance.gold = 120;
            MyEquipmentPopup popup = null;
            Scene(() =>
            {
                GameObject panel = Node("Equipment", Canvas());
                popup = panel.AddComponent<MyEquipmentPopup>();
                panel.AddComponent<PopupPanel>();
                popup.UsersMoney = Label(panel.transform, "Money");
            });
            Assert.Equal("120", popup.UsersMoney.text);

            BaseProfile.instance.gold = 300;
            popup.GetComponent<PopupPanel>().OpenPanel(false);
            Assert.Equal("300", popup.UsersMoney.text);

            // GoBack loads the Levels scene, which becomes current after one frame.
            popup.GoBack();
            Host.Frame();
            Assert.Equal("Levels", SceneName);
        }

        [Fact]
        public void TextPopupShowsItsTextOrTheGivenMessageWhenOpened()
        {
            TextPopup popup = null;
            Scene(() =>
            {
                GameObject panel = Node("Popup", Canvas(), typeof(PopupPanel));
                popup = panel.AddComponent<TextPopup>();
                popup.textLabel = Label(panel.transform, "Text");
                popup.text = "Welcome";
            });

            // Opening the panel copies the preset text "Welcome" into the label.
            popup.panel.OpenPanel(false);

            Assert.Equal("Welcome", popup.textLabel.text);
            Assert.True(Shown("Canvas/Popup/Text"));

            popup.panel.ClosePanel();
            Host.Wait(0.5f);
            // After the panel is closed and its 0.5 s have passed, ShowMessage replaces the
            // label's text with the given message.
            popup.ShowMessage("Level failed");

            Assert.Equal("Level failed", popup.textLabel.text);
        }

        [Fact]
        public void TabButtonSwapsItsSpriteOnlyAfterItsOneInit()
        {
            Sprite on = Blank("tab_on"), off = Blank("tab_off");
            TabButton tab = null;
            Scene(() =>
            {
                tab = Node("Tab", Canvas()).AddComponent<TabButton>();
                tab.activeSprite = on;
                tab.inactiveSprite = off;
            });
            Image image = tab.GetComponent<Image>();

            // Before Init, SetButtonActive leaves the sprite unset. Init(false) applies the
            // inactive sprite, and once the button is active, a second Init does not reset the
            // sprite. The log must hold two lines starting with "Error: Button" over these calls.
            tab.SetButtonActive(true);
            Assert.Null(image.sprite);
            tab.Init(false);
            Assert.Equal(off, image.sprite);
            tab.SetButtonActive(true);
            Assert.Equal(on, image.sprite);
            tab.Init(false);
            Assert.Equal(on, image.sprite);
            Assert.Equal(2, log.Count(line => line.StartsWith("Error: Button")));
        }

        [Fact]
        public void SceneConstructorLaysOutOneNamedItemPerSceneUnderScenes()
        {
            // The element is made a prefab with a Text child and registered as the
            // ConstructSceneElement resource. The constructor creates one copy of it per scene
            // name.
            GameObject element = Node("Element", null);
            Label(element.transform, "Text");
            Engine.MakePrefab(element);
            Resources.Register("ConstructSceneElement", element);
            SceneConstructor constructor = null;
            Scene(() =>
            {
                // Scenes is scaled by 2 so the test can check that each created item still has a
                // local scale of one.
                Node("Scenes", Canvas()).transform.localScale = new Vector3(2, 2, 1);
                GameObject go = new GameObject("Constructor");
                go.AddComponent<ReadSceneNames>().scenes = new[] { "Menu", "Game" };
                constructor = go.AddComponent<SceneConstructor>();
            });

            constructor.CreateScenesList();

            Transform scenes = At("Canvas/Scenes").transform;
            // The items follow the order of the names in ReadSceneNames. Each item is named after
            // its scene and shows that name in its Text child.
            Assert.Equal(new[] { "Menu", "Game" }, Enumerable.Range(0, scenes.childCount).Select(i => scenes.GetChild(i).name));
            Assert.Equal("Game", Text("Canvas/Scenes/Game/Text"));
            Transform item = scenes.GetChild(0);
            Assert.Equal(Vector3.one, item.localScale);
            Assert.InRange(item.localPosition.x, -500, 500);
            Assert.InRange(item.localPosition.y, -500, 500);
        }

        [Fact]
        public void RendererSortingLayerSetsItsRenderersLayerAndOrder()
        {
            SpriteRenderer renderer = null;
            Scene(() =>
            {
                GameObject go = new GameObject("Sprite");
                renderer = go.AddComponent<SpriteRenderer>();
                RendererSortingLayer sorting = go.AddComponent<RendererSortingLayer>();
                sorting.sortingLayerName = "Main";
                sorting.sortingOrder = 3;
            });

            // The layer name and order set on the component are copied to the SpriteRenderer when
            // the scene starts.
            Assert.Equal("Main", renderer.sortingLayerName);
            Assert.Equal(3, renderer.sortingOrder);
        }

        [Fact]
        public void BannerScriptRemovesItselfAndReadsTheBannerPlaceFromTheConfig()
        {
            GameObject banner = null;
            Scene(() => banner = Node("Banner", Canvas(), typeof(BannerScript)));

            // Unity's == reports a destroyed object as null, which is why this uses == instead of
            // Assert.Null. The banner object removes itself, and the banner position read from the
            // config is (0.5, 0).
            Assert.True(banner == null);
            Assert.Equal(0.5f, BannerScript.bannerPosition.x);
            Assert.Equal(0f, BannerScript.bannerPosition.y);
        }

        [Fact]
        public void DeviceDetectorNamesThisDesktopPlatformUnknown()
        {
            Assert.Equal("Unknown", DeviceDetector.checkDevice());
            Assert.True(DeviceDetector.isDesktop);
        }

        [Fact]
        public void PushNotificationsDoNothingOffAndroid()
        {
            PushNotificationsIOS ios = null;
            Scene(() =>
            {
                new GameObject("Push").AddComponent<PushNotificationsWrapper>();
                ios = new GameObject("PushIOS").AddComponent<PushNotificationsIOS>();
            });
            // The wait lets the push components start up before the Android notification is built
            // with 60. Off Android, no message is recorded.
            Host.Wait(0.1f);
            new PushNotificationAndroid(60);

            Assert.Null(PushNotificationsWrapper.lastPushNoteText);
            Assert.Null(ios.currentMessage);
        }

        [Fact]
        public void SetInteractableMutesTheButtonsTriggerSoundsWhileLocked()
        {
            Button button = null;
            Scene(() =>
            {
                NTSound click = Sound("Click");
                button = Btn(Canvas(), "Button");
                EventTrigger.Entry entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
                entry.callback.AddPersistentListener(click, "PlayOneShot");
                button.gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
            });

            // The button's click sound comes from an EventTrigger entry. While the button is
            // locked, the click plays nothing; once it is unlocked, the click plays Click exactly
            // once.
            button.SetInteractable(false);
            Run("click Canvas/Button");
            Assert.False(button.interactable);
            Assert.Empty(sounds);

            button.SetInteractable(true);
            Run("click Canvas/Button");
            Assert.Equal(new[] { "Click" }, sounds);
        }

        [Fact]
        public void TemplateExtensionsCountSearchAddAndDelay()
        {
            GameObject root = null;
            Scene(() =>
            {
                root = Node("Root", null);
                Node("Deep", Node("A", root.transform).transform);
                Node("Deep", root.transform);
            });
            var order = new List<int>();
            // With false, Times counts down, so the calls come in the order 2, 1, 0.
            3.Times(i => order.Add(i), false);
            bool called = false;

            Assert.Equal(new[] { 2, 1, 0 }, order);
            // Root also has a direct child named Deep, but the match found is the one under A,
            // which comes first among Root's children.
            Assert.Equal("A", root.transform.Search("Deep").parent.name);
            Image image = root.AddMissingComponent<Image>();
            // A second AddMissingComponent call returns the Image already on Root and adds no new
            // one.
            Assert.Same(image, root.AddMissingComponent<Image>());

            image.InvokeAction(0.5f, () => called = true);
            Time.timeScale = 0.5f;
            // With timeScale at 0.5, the 0.5 s delay runs out only if it counts scaled time. 0.9 s
            // waited gives 0.45 s scaled, which is too early, and the extra 0.2 s brings it to
            // 0.55 s, so the action runs.
            Host.Wait(0.9f);
            Assert.False(called);
            Host.Wait(0.2f);
            Assert.True(called);
        }

        [Fact]
        public void PointerSoundPlayPlaysDownAndUpOnlyWhileTheButtonWorks()
        {
            PointerSoundPlay play = null;
            Scene(() =>
            {
                play = Btn(Canvas(), "Button").gameObject.AddComponent<PointerSoundPlay>();
                play.downSound = Sound("Down");
                play.upSound = Sound("Up");
            });

            // A click plays the down sound and then the up sound.
            Run("click Canvas/Button");
            Assert.Equal(new[] { "Down", "Up" }, sounds);

            sounds.Clear();
            play.GetComponent<Button>().interactable = false;
            Run("click Canvas/Button");
            Assert.Empty(sounds);

            // Once playIfInteractibleFalse is set, the sounds play again even though the button is
            // still not interactable.
            play.playIfInteractibleFalse = true;
            Run("click Canvas/Button");
            Assert.Equal(new[] { "Down", "Up" }, sounds);
        }
    }
}
