/*
 * Stores three booster counts in PlayerPrefs, saving after every change, and shows them on three
 * labels. Each click spends one booster on the player's fighter and starts its button cooldown.
 * When none are left, the click opens the booster shop instead.
 */
using UnityEngine;
using UnityEngine.UI;

using InAppPurchaser;

public class BonusController : MonoBehaviour
{
	const string HealthBonusKey = "stickman_healtBonus";
	const string ShieldBonusKey = "stickman_shieldBonus";
	const string PowerBonusKey = "stickman_powerBonus";

	public CooldownButton HealthButton;
	public CooldownButton PowerButton;
	public CooldownButton ShieldButton;

	public Text healthQuantity;
	public Text powerQuantity;
	public Text shieldQuantity;

	public PopupPanel inAppShop;

	void Start ()
	{
		if (inAppShop) {
			// Purchases may change the stored counts while the panel is open, so the labels are
			// read again when it closes.
			inAppShop.onClosePanel.AddListener (() => {
				UpdateAllQuantities ();                
			});
		}

		UpdateAllQuantities ();
	}

	/// <summary>
	/// Maps a booster type to its PlayerPrefs key. Rage uses the power key, and any other type gets
	/// an empty string.
	/// </summary>
	private static string GetKeyByType (BoosterType type)
	{
		string key = string.Empty;
		switch (type) {
			case BoosterType.Health:
				key = HealthBonusKey;
				break;
			case BoosterType.Rage:
				key = PowerBonusKey;
				break;
			case BoosterType.Shield:
				key = ShieldBonusKey;
				break;
		}
		return key;
	}
	
	public static int GetBonusQuantity (BoosterType type)
	{
		// A key that was never written reads as 2, so each booster starts with two uses.
		return PlayerPrefs.GetInt (GetKeyByType (type), 2);
	}
	
	/// <summary>
	/// Negative amounts are logged and treated as zero. Returns the new total, so 2 stored plus 3
	/// gives 5.
	/// </summary>
	public static int AddBonus (BoosterType type, int value)
	{
		if (value < 0) {
			Debug.LogError ("cannot add negative value");
			value = 0;
		}
		
		string key = GetKeyByType (type);
		int currentQuantity = GetBonusQuantity (type);
		currentQuantity += value;
		PlayerPrefs.SetInt (key, currentQuantity);
		PlayerPrefs.Save ();
		return currentQuantity;
	}
	
	public static int RemoveBonus (BoosterType type, int value)
	{
		if (value < 0) {
			Debug.LogError ("cannot add negative value");
			value = 0;
		}
		
		string key = GetKeyByType (type);
		
		int currentQuantity = GetBonusQuantity (type);
		
		// Removing more than is held logs an error, leaves the stored count unchanged and returns
		// -1.
		if (currentQuantity < value) {
			Debug.LogError ("currently you have less bonuses then want remove");
			return -1;
		}
		currentQuantity -= value;
		PlayerPrefs.SetInt (key, currentQuantity);
		PlayerPrefs.Save ();
		return currentQuantity;
	}

	/// <summary>
	/// A count of zero or less shows a plus sign in place of a number, matching the click that then
	/// opens the shop.
	/// </summary>
	public void UpdateHealQuantity ()
	{
		int currentQuantity = GetBonusQuantity (BoosterType.Health);
		if (currentQuantity > 0) {
			healthQuantity.text = currentQuantity.ToString ();
		} else {
			healthQuantity.text = "+";
		}
	}
	
	public void UpdatePowerQuantity ()
	{
		int currentQuantity = GetBonusQuantity (BoosterType.Rage);
		
		if (currentQuantity > 0) {
			powerQuantity.text = currentQuantity.ToString ();
		} else {
			powerQuantity.text = "+";
		}
	}
	
	public void UpdateShieldQuantity ()
	{
		int currentQuantity = GetBonusQuantity (BoosterType.Shield);
		
		if (currentQuantity > 0) {
			shieldQuantity.text = currentQuantity.ToString ();
		} else {
			shieldQuantity.text = "+";
		}
	}

	public void UpdateAllQuantities ()
	{
		UpdateHealQuantity ();
		UpdatePowerQuantity ();
		UpdateShieldQuantity ();
	}

	/// <summary>
	/// With no health booster left, the booster shop opens instead. The rage and shield handlers
	/// below follow the same pattern, setting rage mode or the shield.
	/// </summary>
	public void ClickHealBonus ()
	{
		if (GetBonusQuantity (BoosterType.Health) > 0) {
			FightersController.instance.playerRagdollController.HealPercent (RagdollController.standartHeal);
			RemoveBonus (BoosterType.Health, 1);
			UpdateHealQuantity ();			
			HealthButton.StartCount ();
		} else {
			StickmanShopPopup.instance.OpenBoosterPanel ();
		}
	}
	
	public void ClickPowerBonus ()
	{
		if (GetBonusQuantity (BoosterType.Rage) > 0) {
			FightersController.instance.playerRagdollController.isRageMode = true;
			RemoveBonus (BoosterType.Rage, 1);
			UpdatePowerQuantity ();			
			PowerButton.StartCount ();
		} else {
			StickmanShopPopup.instance.OpenBoosterPanel ();
		}
	}
	
	public void ClickShieldBonus ()
	{
		if (GetBonusQuantity (BoosterType.Shield) > 0) {
			FightersController.instance.playerRagdollController.isShield = true;
			RemoveBonus (BoosterType.Shield, 1);
			UpdateShieldQuantity ();
			ShieldButton.StartCount ();
		} else {
			StickmanShopPopup.instance.OpenBoosterPanel ();
		}
	}
	
}
