/*
 * Drives a top navigation bar whose home, shop, equipment and settings buttons show active or
 * inactive sprites. On Awake it highlights the button that matches the active scene and remembers
 * it as the current-scene button. The shop and settings buttons toggle popups through
 * StickmanMain.instance. The home and equipment buttons close those popups when already in their
 * own scene, and otherwise load that scene through Main.LoadSceneS. A coroutine started in Start
 * waits for both popups to exist, then hooks their open and close events so the current-scene
 * highlight gives way while a popup is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TopPanelController : MonoBehaviour
{
    public Button backButton;

    public Image shopButtonImage;
    public Image equipmentButtonImage;
    public Image settingsButtonImage;
    public Image homebuttonImage;

    public Sprite homeActiveSprite;
    public Sprite homeInactiveSprite;

    public Sprite shopActiveSprite;
    public Sprite shopInactiveSprite;

    public Sprite equipmentActiveSprite;
    public Sprite equipmentInactiveSprite;

    public Sprite settingsActiveSprite;
    public Sprite settingsInactiveSprite;

    /// <summary>
    /// These hold the button for the loaded scene and its two sprites. They are set only for the
    /// Menu and Equipment scenes and stay null elsewhere, which the popup listeners check before
    /// using them.
    /// </summary>
    private Image currentSceneImage;
    private Sprite currentSceneActiveSprite;
    private Sprite currentSceneInactiveSprite; 

    private static string lastScene = string.Empty;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        // The highlight is chosen from the active scene name; in Equipment, only the equipment
        // button gets its active sprite.
        switch (SceneManager.GetActiveScene().name)
        {
            case "Menu":
                {
                    homebuttonImage.sprite = homeActiveSprite;
                    shopButtonImage.sprite = shopInactiveSprite;
                    equipmentButtonImage.sprite = equipmentInactiveSprite;
                    settingsButtonImage.sprite = settingsInactiveSprite;

                    currentSceneImage = homebuttonImage;
                    currentSceneActiveSprite = homeActiveSprite;
                    currentSceneInactiveSprite = homeInactiveSprite;
                }
                break;
            case "Equipment":
                {
                    homebuttonImage.sprite = homeInactiveSprite;
                    shopButtonImage.sprite = shopInactiveSprite;
                    equipmentButtonImage.sprite = equipmentActiveSprite;
                    settingsButtonImage.sprite = settingsInactiveSprite;

                    currentSceneImage = equipmentButtonImage;
                    currentSceneActiveSprite = equipmentActiveSprite;
                    currentSceneInactiveSprite = equipmentInactiveSprite;
                }
                break;
            // Any other scene leaves every button inactive and sets no current-scene button.
            default:
                {
                    homebuttonImage.sprite = homeInactiveSprite;
                    shopButtonImage.sprite = shopInactiveSprite;
                    equipmentButtonImage.sprite = equipmentInactiveSprite;
                    settingsButtonImage.sprite = settingsInactiveSprite;
                }
                break;
        }
    }

    public void CrystalButtonHandler()
    {
        StickmanMain.instance.OpenShop(ShopResourcesType.Crystal);
    }

    /// <summary>
    /// Toggles the shop; the sprite changes come from the popup listeners hooked in
    /// SubscribeToPopups.
    /// </summary>
    public void ShopButtonHandler()
    {
        if (StickmanMain.instance.IsShopOpened())
        {
            StickmanMain.instance.CloseShop();
        }
        else
        {
            StickmanMain.instance.OpenShop();
        }
    }

    public void EquipmentButtonHandler()
    {
        // When already in Equipment, closing both popups and re-highlighting the button returns to
        // the bare scene view.
        if (SceneManager.GetActiveScene().name.Equals("Equipment"))
        {
            StickmanMain.instance.CloseSettings();
            StickmanMain.instance.CloseShop();

            equipmentButtonImage.sprite = equipmentActiveSprite;
        }
        else
        {
            Main.LoadSceneS("Equipment", true);
        }
    }

    public void SettingsButtonHandler()
    {
        if (StickmanMain.instance.IsSettingsOpened())
        {
            StickmanMain.instance.CloseSettings();
        }
        else
        {
            StickmanMain.instance.OpenSettings();
        }
    }

    public void HomeButtonHandler()
    {
        if (SceneManager.GetActiveScene().name.Equals("Menu"))
        {
            StickmanMain.instance.CloseSettings();
            StickmanMain.instance.CloseShop();

            homebuttonImage.sprite = homeActiveSprite;
        }
        else
        {
            Main.LoadSceneS("Menu", false);
        }
    }

    void Start()
    {
        StartCoroutine(SubscribeToPopups());
    }

    IEnumerator SubscribeToPopups()
    {
        // Polls once per frame until both the shop popup singleton and StickmanMain's settings
        // popup are available.
        while (StickmanShopPopup.instance == null || StickmanMain.instance.settingsPopup == null)
            yield return null;

        StickmanShopPopup.instance.GetComponent<PopupPanel>().onOpenPanel.AddListener(
            () =>
            {
                shopButtonImage.sprite = shopActiveSprite;

                if (currentSceneImage != null)
                {
                    currentSceneImage.sprite = currentSceneInactiveSprite;
                }
            }
        );
        // When the shop closes, the current-scene button is restored only if settings is not also
        // open. For example, if settings is open and the shop closes, the current-scene button
        // stays inactive.
        StickmanShopPopup.instance.GetComponent<PopupPanel>().onClosePanel.AddListener(
            () =>
            {
                shopButtonImage.sprite = shopInactiveSprite;

                if (currentSceneImage != null && !StickmanMain.instance.IsSettingsOpened())
                {
                    currentSceneImage.sprite = currentSceneActiveSprite;
                }
            }
        );

		StickmanMain.instance.settingsPopup.GetComponent<PopupPanel>().onOpenPanel.AddListener(
            () =>
            {
                settingsButtonImage.sprite = settingsActiveSprite;

                if (currentSceneImage != null)
                {
                    currentSceneImage.sprite = currentSceneInactiveSprite;
                }
            }
        );
		StickmanMain.instance.settingsPopup.GetComponent<PopupPanel>().onClosePanel.AddListener(
            () =>
            {
                settingsButtonImage.sprite = settingsInactiveSprite;

                // Mirrors the shop rule: the current-scene highlight comes back only when the shop
                // is closed too.
                if (currentSceneImage != null && !StickmanMain.instance.IsShopOpened())
                {
                    currentSceneImage.sprite = currentSceneActiveSprite;
                }
            }
        );
    }
	/// <summary>
	/// These toggle the whole panel GameObject.
	/// </summary>
	public void HideTopPanel (){
		gameObject.SetActive (false);
	}
	public void ShowTopPanel (){
		gameObject.SetActive (true);
	}
}
