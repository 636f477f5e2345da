using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from the "localization" text resource: one key=text pair a line, the key ending at
/// the first '='. Lines without '=' are skipped. Loaded once, on first use.
/// </summary>
public static class Localization
{
	const string AssetName = "localization";

	private static Dictionary<string, string> texts;

	/// <summary>
	/// An unknown key gives the key itself.
	/// </summary>
	public static string GetText(string key)
	{
		if (texts == null)
			Load();

		string text;
		if (key != null && texts.TryGetValue(key, out text))
			return text;

		return key;
	}

	private static void Load()
	{
		texts = new Dictionary<string, string>();

		TextAsset asset = Resources.Load<TextAsset>(AssetName);
		if (asset == null)
		{
			Debug.LogError("Localization asset not found: " + AssetName);
			return;
		}

		foreach (string rawLine in asset.text.Split('\n'))
		{
			// Trims the '\r' a CRLF file leaves at each line's end.
			string line = rawLine.TrimEnd('\r');
			int separator = line.IndexOf('=');
			if (separator <= 0)
				continue;

			texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1);
		}
	}
}
