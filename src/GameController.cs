/*
 * Sets up and runs one fight scene. Start freezes time, lays out the arena and its walls from the
 * background and ad banner size, spawns the player and the level's enemies, and wires the health
 * bars, shadow and resurrect button. When the countdown popup closes, StartTheGame unfreezes time
 * and activates every fighter. Popup listeners share an open-popup counter that controls the top
 * panel, and the finish popup also slows time and adds a back action that returns to the level
 * list. The level-up subscription is a static event, so OnDestroy removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public Slider stickmanHealthBar;
    public Slider enemyHealthBar;

    public AvatarScript stickmanAvatar;
    public AvatarScript enemyAvatar;

    public Sprite stickmanShadowSprite;

    public PopupPanel countDownPopup;
    public LevelUpPopup levelUpPopup;

    #region Arena
    public SpriteRenderer ArenaBack;

    Camera mainCamera;

    public BoxCollider2D Bottom;
    public BoxCollider2D Top;
    public BoxCollider2D Left;
    public BoxCollider2D Right;

    float cameraHalfWidth;
    float cameraHalfHeight;

    /// <summary>
    /// World rectangle of the background cropped to the camera's aspect, centred on the origin.
    /// </summary>
    public Rect visibleArena { get; private set; }
    /// <summary>
    /// visibleArena with the ad banner strip removed from the bottom; fighters are placed inside
    /// it.
    /// </summary>
    public Rect playingArena { get; private set; }
    #endregion
    #region Singelton
    private static GameController _instance;

    public static GameController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
            }
            return _instance;
        }
    }

    #endregion Singelton

    List<Text> hiddenTexts;

    /// <summary>
    /// Price in crystals of the next resurrection; it doubles after each one.
    /// </summary>
    int resurrectPrice = 5;

    /// <summary>
    /// Static, so it lives across scene loads; InitVaraibles resets it whenever a fight scene
    /// starts.
    /// </summary>
    public static bool isGameStarted = false;

    #region Monobehaviour methods
    void Start()
    {
        // Time stays frozen through setup and the countdown until StartTheGame sets it back to 1.
        Time.timeScale = 0;

        // Order matters: CreateArena needs mainCamera from InitVaraibles, and CreateCharacters
        // needs playingArena and the Bottom wall from CreateArena.
        InitVaraibles();
        CreateArena();
        CreateCharacters();
        InitResurrect();

        // Fighters created during setup start inactive so nothing moves during the countdown.
        FightersController.SwitchAllStickmanActivity(false);

        countDownPopup.onPanelClosed.AddListener(StartTheGame);
        countDownPopup.OpenPanel(false);

        Game.instance.finishPopup.onOpenPanel.AddListener(() =>
        {
            Time.timeScale = 0.5f;
            Main.AddBackAction(() =>
                Main.LoadSceneS("Levels", false));
        });
        Game.instance.finishPopup.onClosePanel.AddListener(() => {
            Time.timeScale = 1f;
            Main.RemoveBackAction();
        });

        Game.instance.topPanel.HideTopPanel();
        PopupPanel[] panels = {
            Game.instance.finishPopup,
            Game.instance.pausePopup,
            Game.instance.settingsPopup.GetComponent<PopupPanel>(),
            Game.instance.shopPopup.GetComponent<PopupPanel>()};

        // Captured by all the listeners below, so it is one counter shared by the four panels; the
        // top panel is hidden only once it is back at 0.
        int numberOfOpenedPopups = 0;
        foreach (var panel in panels)
        {
            panel.onOpenPanel.AddListener(() =>
            {
                numberOfOpenedPopups++;
                Game.instance.topPanel.ShowTopPanel();
            });
            panel.onClosePanel.AddListener(() =>
            {
                numberOfOpenedPopups--;
                if (numberOfOpenedPopups == 0)
                {
                    Game.instance.topPanel.HideTopPanel();
                }
            });
        }
        Game.instance.finishPopup.onOpenPanel.AddListener(Game.instance.topPanel.ShowTopPanel);
        Game.instance.finishPopup.onClosePanel.AddListener(() => { if (numberOfOpenedPopups == 0) Game.instance.topPanel.HideTopPanel(); });
        Game.instance.pausePopup.onOpenPanel.AddListener(Game.instance.topPanel.ShowTopPanel);
        Game.instance.pausePopup.onClosePanel.AddListener(() => { if (numberOfOpenedPopups == 0) Game.instance.topPanel.HideTopPanel(); });

        PlayerStickmanProfile.OnLevelUp += OpenLevelUpPopup;

        HideTexts();
    }

    void OpenLevelUpPopup(int level)
    {
        // Compares the previous and new level's base stats, each with the same total of the five
        // equipped items' bonuses added.
        var oldParams = BaseParametersInfo.instance.GetBaseParameters(level - 1).baseParameters;
        var newParams = BaseParametersInfo.instance.GetBaseParameters(level).baseParameters;
        var itemsInfo = AllXmlParameters.itemsInfo;
        var bonuses = itemsInfo.GetItemParameters(PlayerStickmanProfile.HelmetId).bonus;
        bonuses += itemsInfo.GetItemParameters(PlayerStickmanProfile.ChestGuardId).bonus;
        bonuses += itemsInfo.GetItemParameters(PlayerStickmanProfile.BootsId).bonus;
        bonuses += itemsInfo.GetItemParameters(PlayerStickmanProfile.LeftHandId).bonus;
        bonuses += itemsInfo.GetItemParameters(PlayerStickmanProfile.RightHandId).bonus;
        levelUpPopup.OpenPanel(oldParams + bonuses, newParams + bonuses, level, 5);
    }

    void InitResurrect()
    {
        // Resets to 5 on each fight, so across resurrections the prices run 5, 10, 20 and so on.
        resurrectPrice = 5;
        var finishPopup = Game.instance.finishPopup.GetComponent<MyFinish>();
        finishPopup.resurrectPriceText.text = resurrectPrice.ToString();
        finishPopup.ResurrectButton.onClick.AddListener(() =>
        {
            if (resurrectPrice <= PlayerStickmanProfile.Crystal)
            {
                PlayerStickmanProfile.RemoveCrystal(resurrectPrice);
                FightersController.ResurrectPlayerStickman();
                resurrectPrice *= 2;
                // Closing the finish popup resumes time and switches the paused fighters back on
                // through the listeners attached to it.
                finishPopup.GetComponent<PopupPanel>().ClosePanel();
                Debug.Log("resurrect. newPrice = " + resurrectPrice);
                // The label changes after 0.7 s, ignoring time scale so the delay still runs while
                // time is slowed.
                LeanTween.delayedCall(this.gameObject, 0.7f,
                    () => finishPopup.resurrectPriceText.text = resurrectPrice.ToString())
                    .setIgnoreTimeScale(true);
            }
            else
            {
                Debug.Log("not enough crystal");
            }
        }
                );

    }

    void InitVaraibles()
    {
        BaseProfile.instance.firstLaunch = false;

        isGameStarted = false;
        // Expects this component to sit on the camera object.
        mainCamera = GetComponent<Camera>();
    }

    public void StartTheGame()
    {
        // Unsubscribes itself so a later close of the countdown popup cannot start the fight again
        // or take more energy.
        countDownPopup.onPanelClosed.RemoveListener(StartTheGame);
        EnergyController.instance.RemoveEnergy(1);
        Time.timeScale = 1;

        isGameStarted = true;
        FightersController.SwitchAllStickmanActivity(true);
        (Game.instance as MyGame).startTime = Time.time;

    }

    void HideTexts()
    {
    }

    /// <summary>
    /// Nothing happens while the list of hidden texts has not been created.
    /// </summary>
    void ShowTexts()
    {
        if (hiddenTexts == null)
        {
            return;
        }
        foreach (Text t in hiddenTexts)
        {
            t.enabled = true;
        }
    }

    void CreateTexts()
    {
        GameVaraibles.instance.HintLabel.text = Localization.GetText("takebonus");
        (Game.instance as MyGame).score = 0;
        StartCoroutine(FadeText(GameVaraibles.instance.LevelLabel, 3, 2));
    }

    IEnumerator FadeText(Text text, float delayTime, float fadeTime)
    {
        // WaitForSeconds runs on scaled time, while CrossFadeAlpha's last argument makes the fade
        // ignore time scale.
        yield return new WaitForSeconds(delayTime);
        text.CrossFadeAlpha(0, fadeTime, true);
    }

    void CreateArena()
    {
        // The background is picked by the theme number of the current level.
        ArenaBack.sprite = Resources.Load<Sprite>(
            "img/backgrounds/back_" + StickmanLevelManager.GetThemeNumber(StickmanLevelManager.currentLevelNumber));

        Renderer renderer = ArenaBack.GetComponent<Renderer>();
        // extents.y is half the sprite height, so this scaling makes the background's half-height
        // 1.3 × orthographicSize.
        ArenaBack.transform.localScale *= mainCamera.orthographicSize * 1.3f / renderer.bounds.extents.y;

        float width = renderer.bounds.size.x;
        float height = renderer.bounds.size.y;

        // Crops the background to the camera aspect. With width 20, height 13 and aspect 16/9, 13
        // × 1.78 ≈ 23.1 ≥ 20, so the height becomes 20 / 1.78 ≈ 11.25.
        if (height * mainCamera.aspect >= width)
        {
            height = width / mainCamera.aspect;
        }
        else
        {
            width = height * mainCamera.aspect;
        }

        visibleArena = new Rect(-width * 0.5f, -height * 0.5f, width, height);

        CameraScaler scaler = GetComponent<CameraScaler>();
        if (scaler != null)
        {
            scaler.SetSize(5, height * 0.5f);
            scaler.SetRect(new Rect(new Vector2(-width * 0.5f, -height * 0.5f), new Vector2(width, height)));
            scaler.isScale = true;
        }

        Debug.Log("BannerHeight = " + AMEvents.Ad.Banner.GetBannerHeight());
        // Converts the banner's pixel height, plus 5%, into world units by scaling it against the
        // background's height.
        float bannerOffset =  AMEvents.Ad.Banner.GetBannerHeight()*1.05f / Screen.height * renderer.bounds.size.y;

        // Walls are 5 units thick and sit just outside visibleArena; only the floor is raised by
        // the banner offset.
        Bottom.size = new Vector2(visibleArena.width, 5);
        Bottom.gameObject.transform.position = new Vector3(
            renderer.bounds.center.x, visibleArena.yMin + bannerOffset - Bottom.size.y * 0.5f, 0);
        cameraHalfWidth = mainCamera.orthographicSize * mainCamera.aspect;
        cameraHalfHeight = mainCamera.orthographicSize;
        Left.size = new Vector2(5, visibleArena.height);
        Left.gameObject.transform.position = new Vector3(
            visibleArena.xMin - Left.size.x * 0.5f, visibleArena.center.y, 0);
        Right.size = new Vector2(5, visibleArena.height);
        Right.gameObject.transform.position = new Vector3(
            visibleArena.xMax + Right.size.x * 0.5f, visibleArena.center.y, 0);
        Top.size = new Vector2(visibleArena.width, 5);
        Top.gameObject.transform.position = new Vector3(visibleArena.center.x, visibleArena.yMax + Top.size.y * 0.5f, 0);

        playingArena = new Rect(visibleArena.x, 
            visibleArena.y + bannerOffset, visibleArena.width, visibleArena.height - bannerOffset);
    }

    void CreateCharacters()
    {
        LevelInfo levelInfo = StickmanLevelManager.GetLevelInfo(StickmanLevelManager.currentLevelNumber);
        // Spreads fighters evenly with one gap of margin at each end. With width 12 and two
        // enemies the gap is 3, so fighters stand at xMin + 3, + 6 and + 9, with the player first.
        float characterGap = playingArena.width / (levelInfo.items.Count + 2);
        float startX = playingArena.xMin + characterGap;
        
        
        Vector3 position = new Vector3(startX, playingArena.center.y, 0);

        StickmanParametersInfo playerParameters = CreateStickmanParametersInfo(PlayerStickmanProfile.PlayerLevel,
            PlayerStickmanProfile.LeftHandId,
            PlayerStickmanProfile.RightHandId,
            PlayerStickmanProfile.HelmetId,
            PlayerStickmanProfile.ChestGuardId,
            PlayerStickmanProfile.BootsId);
        GameObject playerRagdoll = FightersController.CreateStickman(
            playerParameters,
            position,
            CharacterType.Player);
        position.x += characterGap;
        FindObjectOfType<MyUICanvas>().playerFighter = playerRagdoll.GetComponent<RagdollController>();

        //create shadow for stickman
        GameObject shadow = new GameObject("Shadow");
        var spriteRenderer = shadow.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = stickmanShadowSprite;
        spriteRenderer.sortingLayerName = "Main";
        spriteRenderer.sortingOrder = -1;

        // Puts the shadow line just under the top of the floor wall, 5% of the wall's height down.
        var shadowPosition = Bottom.bounds.max.y - Bottom.bounds.size.y * 0.05f;
        var stickmanShadow = shadow.AddComponent<StickmanShadow>();
        stickmanShadow.Init(playerRagdoll.GetComponent<RagdollController>().Body.transform,
            shadowPosition);
        stickmanHealthBar.minValue = 0;
        stickmanHealthBar.maxValue = playerRagdoll.GetComponent<RagdollController>().totalParameters.maxHealth;
        stickmanHealthBar.value = stickmanHealthBar.maxValue;
        playerRagdoll.GetComponent<RagdollController>().OnHealthChanged += (float health) =>
        {
            stickmanHealthBar.value = health;
        };


        stickmanAvatar.ChangeTexture(EquipmentScene.GetAvatar());
        enemyAvatar.ChangeTexture(null);

        enemyHealthBar.minValue = 0;
        // The enemy bar is shared. Each enemy overwrites its maximum, so at first it shows the
        // last enemy created, and after that whichever enemy's health changed most recently.
        foreach (var ragdollParameters in levelInfo.items)
        {
            var enemyController = FightersController.CreateStickman(
                ragdollParameters, position,
                CharacterType.AI).GetComponent<RagdollController>();
            enemyHealthBar.maxValue = enemyController.totalParameters.maxHealth;
            enemyHealthBar.value = enemyHealthBar.maxValue;
            enemyController.OnHealthChanged += (float health) =>
            {
                enemyHealthBar.maxValue = enemyController.totalParameters.maxHealth;
                enemyHealthBar.value = health;
            };
            position.x += characterGap;
        }
    }

    StickmanParametersInfo CreateStickmanParametersInfo(int baseLevel,
        string leftHandID, string rightHandID, string helmetID,
        string chestguardID, string bootsID, float scale = 1, string style = "")
    {
        // Defaults to scale 1 and an empty style, which CreateStickman turns into the regular
        // ragdoll prefab.
        return new StickmanParametersInfo(baseLevel,
            leftHandID, rightHandID, helmetID, chestguardID, bootsID,
            scale, style);

    }
    #endregion

    private void OnDestroy()
    {
        PlayerStickmanProfile.OnLevelUp -= OpenLevelUpPopup;
    }
}
