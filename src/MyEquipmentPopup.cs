/*
 * Controls the equipment popup's gold display and its exit buttons. The gold label is filled at
 * Start and refreshed each time the PopupPanel on this object opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyEquipmentPopup : MonoBehaviour {
    public Text UsersMoney;
    public EquipmentItemScript LeftWeaponScript;
    public EquipmentItemScript RightWeaponScript;
    public EquipmentItemScript HelmetScript;


    #region Singleton
    static MyEquipmentPopup _instance = null;
    /// <summary>
    /// Found in the scene on first access and cached after that.
    /// </summary>
    public static MyEquipmentPopup instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<MyEquipmentPopup>();
            }
            return _instance;
        }
    }
    #endregion

    void Start() {
        UsersMoney.text = BaseProfile.instance.gold.ToString();

        PopupPanel thisMenu = GetComponent<PopupPanel>();
        thisMenu.onOpenPanel.AddListener(
            () => UpdateMoney()
        );
    }

    public void UpdateMoney() {
        UsersMoney.text = BaseProfile.instance.gold.ToString();
    }

    public void GoBack() {
        SceneManager.LoadScene("Levels");
    }

    public void ClosePopup() {
        // Closing hands control back to the game controller rather than only hiding the panel.
        GameController.instance.StartTheGame();
    }
}
