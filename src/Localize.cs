using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the Text on its own GameObject to the localized text of key, on Start and on each
/// LocalizeText call. An empty key leaves the Text as it is.
/// </summary>
public class Localize : MonoBehaviour
{
	public string key;

	void Start()
	{
		LocalizeText();
	}

	public void LocalizeText()
	{
		if (string.IsNullOrEmpty(key))
			return;

		Text text = GetComponent<Text>();
		if (text == null)
		{
			Debug.LogWarning("Localize found no Text for key " + key);
			return;
		}

		text.text = Localization.GetText(key);
	}
}
