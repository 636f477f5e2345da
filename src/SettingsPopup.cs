/*
 * Wraps the sibling PopupPanel and finds it on first use, so OpenPanel and ClosePanel work even if
 * Init was never called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingsPopup : MonoBehaviour {

	private PopupPanel popupPanel;

	private bool isInited = false;

	public void Init()
	{
		if(!isInited)
		{
			isInited = true;
			popupPanel = GetComponent<PopupPanel>();
		}
	}

	public void OpenPanel()
	{
		Init();
		popupPanel.OpenPanel(false);
	}

	public void ClosePanel()
	{
		Init();
		popupPanel.ClosePanel();
	}
}
