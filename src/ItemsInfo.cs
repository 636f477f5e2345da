using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// All equipment items, read from the "item" elements of the asset, in the asset's order.
/// </summary>
public class ItemsInfo : XmlInfo
{
	private List<ItemParameters> allItems = new List<ItemParameters>();

	public ItemsInfo(string assetName) : base(assetName)
	{
	}

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		foreach (XmlNode itemNode in xml.SelectNodes("item"))
		{
			ItemParameters item = new ItemParameters();
			item.Parse(itemNode);
			allItems.Add(item);
		}
	}

	/// <summary>
	/// An empty (or null) id is a bare slot and gives an empty item with no bonus; an unknown id
	/// is logged and gives the same empty item.
	/// </summary>
	public ItemParameters GetItemParameters(string id)
	{
		if (string.IsNullOrEmpty(id))
			return new ItemParameters();

		ItemParameters item = allItems.Find(x => x.id == id);
		if (item == null)
		{
			Debug.LogError("Item not found: " + id);
			return new ItemParameters();
		}

		return item;
	}

	/// <summary>
	/// Items of the given types in the asset's order: the bought ones if bought is true, the
	/// unbought ones if notBought is true.
	/// </summary>
	public ItemParameters[] GetAllItems(ItemType[] types, bool bought, bool notBought)
	{
		List<ItemParameters> result = new List<ItemParameters>();
		foreach (ItemParameters item in allItems)
		{
			if (Array.IndexOf(types, item.itemType) < 0)
				continue;

			bool isBought = item.isBought;
			if ((isBought && bought) || (!isBought && notBought))
				result.Add(item);
		}

		return result.ToArray();
	}

	/// <summary>
	/// Marks the item bought and saves PlayerPrefs; it does not take the price, the callers do.
	/// </summary>
	public void BuyItem(string id)
	{
		ItemParameters item = GetItemParameters(id);
		if (item.id == string.Empty)
			return;

		item.isBought = true;
		PlayerPrefs.Save();
	}
}
