using System;
using System.Xml;
using InAppPurchaser;

/// <summary>
/// A shop offer of boosters from xml/ShopItems: count boosters of one type for a price. The type
/// comes from the group the offer is listed in.
/// </summary>
public class BoosterOfferInfo : XmlInfo
{
	public BoosterOfferInfo(BoosterType boosterType)
	{
		this.boosterType = boosterType;
	}

	public ValueType valueType { get; private set; }

	public int price { get; private set; }

	public int count { get; private set; }

	public BoosterType boosterType { get; private set; }

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		this.valueType = (ValueType)Enum.Parse(typeof(ValueType), base.ParseString(xml.Attributes.GetNamedItem("valueType")));
		this.price = base.ParseInt(xml.Attributes.GetNamedItem("price"));
		this.count = base.ParseInt(xml.Attributes.GetNamedItem("count"));
	}
}
