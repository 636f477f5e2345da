using UnityEngine;

/// <summary>
/// Main object of the game's scenes with the top panel: opens and closes the shop and settings
/// popups.
/// </summary>
public class StickmanMain : Main
{
    public TopPanelController topPanel;
    public StickmanShopPopup shopPopup;
    public SettingsPopup settingsPopup;

    /// <summary>
    /// Main.instance, or null when the scene's main object is not a StickmanMain.
    /// </summary>
    public static new StickmanMain instance
    {
        get
        {
            return Main.instance as StickmanMain;
        }
    }

    public void OpenShop()
    {
        shopPopup.OpenPanel();
    }

    /// <summary>
    /// Opens the shop on the tab of that resource.
    /// </summary>
    public void OpenShop(ShopResourcesType resourcesType)
    {
        shopPopup.OpenPanel(resourcesType);
    }

    public void CloseShop()
    {
        shopPopup.ClosePanel();
    }

    public bool IsShopOpened()
    {
        return shopPopup.GetComponent<PopupPanel>().isShowing;
    }

    public void OpenSettings()
    {
        settingsPopup.OpenPanel();
    }

    public void CloseSettings()
    {
        settingsPopup.ClosePanel();
    }

    public bool IsSettingsOpened()
    {
        return settingsPopup.GetComponent<PopupPanel>().isShowing;
    }
}
