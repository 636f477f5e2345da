/*
 * Keeps a Text showing the player's gold, set on Awake and on each gold-change event until
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldLabel : MonoBehaviour {




	private Text label;

	private bool isInited = false;

	void Awake () {
		Init ();

		ChangeLabel (PlayerStickmanProfile.Gold);

	}

	void Init () {
		if (isInited) {
			Debug.LogWarning("Script already inited");
			return;
		}
		isInited = true;
		label = GetComponent<Text> ();

		ChangeLabel (PlayerStickmanProfile.Gold);
		PlayerStickmanProfile.OnGoldChanged += ChangeLabel;
	}
	/// <summary>
	/// Runs Init first if an event arrives before Awake, so the label is found.
	/// </summary>
	void ChangeLabel (int value) {
		if (!isInited) {
			Init ();
		}
		label.text = value.ToString ();
	}

	void OnDestroy () {
		PlayerStickmanProfile.OnGoldChanged -= ChangeLabel;
	}

}
