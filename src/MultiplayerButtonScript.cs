/*
 * Shows a localized message popup when the multiplayer button is clicked.
 */
using UnityEngine;

public class MultiplayerButtonScript : MonoBehaviour {

	public void MultiplayerButtonClick () {
		MessagePopupManager.instance.simpleMessagePopup.ShowMessage(Localization.GetText("nextUpdate"));
	}
}
