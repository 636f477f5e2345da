using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// One equipment item from xml/Items. Whether it is bought is kept in PlayerPrefs, so it survives
/// restarts; a new ItemParameters() is the empty item: no id and no bonus.
/// </summary>
public class ItemParameters : XmlInfo
{
	const string BoughtKeyPrefix = "item_bought_";

	public ItemParameters()
	{
		id = string.Empty;
	}

	public string id { get; private set; }

	public ItemType itemType { get; private set; }

	public ItemClass itemClass { get; private set; }

	public ValueType valueType { get; private set; }

	public int price { get; private set; }

	public RagdollParameters bonus { get; private set; }

	/// <summary>
	/// Read from and written to PlayerPrefs under "item_bought_" + id; the setter does not save.
	/// </summary>
	public bool isBought
	{
		get
		{
			return PlayerPrefs.GetInt(BoughtKeyPrefix + id, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(BoughtKeyPrefix + id, value ? 1 : 0);
		}
	}

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		this.id = base.ParseString(xml.Attributes.GetNamedItem("id"));
		this.itemType = (ItemType)Enum.Parse(typeof(ItemType), base.ParseString(xml.Attributes.GetNamedItem("itemType")));
		this.itemClass = (ItemClass)Enum.Parse(typeof(ItemClass), base.ParseString(xml.Attributes.GetNamedItem("itemClass")));
		this.valueType = (ValueType)Enum.Parse(typeof(ValueType), base.ParseString(xml.Attributes.GetNamedItem("valueType")));
		this.price = base.ParseInt(xml.Attributes.GetNamedItem("price"));
		this.bonus = base.ParseRagdollParameters(xml);
	}
}
