using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Base of the data read from XML text assets under Resources. Subclasses read their element in
/// Parse; the constructors that take data call Parse with the document element.
/// </summary>
public class XmlInfo
{
	public XmlInfo()
	{
	}

	/// <summary>
	/// Loads the TextAsset at that Resources path (no extension). A missing asset is logged and
	/// nothing is parsed.
	/// </summary>
	public XmlInfo(string assetName)
	{
		TextAsset asset = Resources.Load<TextAsset>(assetName);
		if (asset == null)
		{
			Debug.LogError("XML asset not found: " + assetName);
			return;
		}

		XmlDocument xml = new XmlDocument();
		xml.LoadXml(asset.text);
		Parse(xml.DocumentElement);
	}

	public XmlInfo(XmlDocument xml)
	{
		Parse(xml.DocumentElement);
	}

	/// <summary>
	/// Runs from the base constructor, before a subclass's constructor body, so subclasses keep
	/// what Parse fills in field initializers rather than creating it in their constructors.
	/// </summary>
	public virtual void Parse(XmlNode xml)
	{
	}

	/// <summary>
	/// A missing or empty attribute gives 0.
	/// </summary>
	protected int ParseInt(XmlNode attr)
	{
		if (attr == null || string.IsNullOrEmpty(attr.Value))
			return 0;

		return int.Parse(attr.Value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Always reads a dot as the decimal separator, whatever the device's culture. A missing or
	/// empty attribute gives 0.
	/// </summary>
	protected float ParseFloat(XmlNode attr)
	{
		if (attr == null || string.IsNullOrEmpty(attr.Value))
			return 0;

		return float.Parse(attr.Value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A missing attribute gives string.Empty.
	/// </summary>
	protected string ParseString(XmlNode attr)
	{
		if (attr == null)
			return string.Empty;

		return attr.Value;
	}

	/// <summary>
	/// The six stat attributes of an element (attack, defence, maxHealth, rage, block, maxSpeed);
	/// a missing one gives 0.
	/// </summary>
	protected RagdollParameters ParseRagdollParameters(XmlNode xml)
	{
		RagdollParameters parameters = new RagdollParameters();
		parameters.attack = ParseInt(xml.Attributes.GetNamedItem("attack"));
		parameters.defence = ParseInt(xml.Attributes.GetNamedItem("defence"));
		parameters.maxHealth = ParseInt(xml.Attributes.GetNamedItem("maxHealth"));
		parameters.rage = ParseInt(xml.Attributes.GetNamedItem("rage"));
		parameters.block = ParseInt(xml.Attributes.GetNamedItem("block"));
		parameters.maxSpeed = ParseInt(xml.Attributes.GetNamedItem("maxSpeed"));
		return parameters;
	}
}
