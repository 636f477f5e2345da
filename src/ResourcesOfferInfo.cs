using System;
using System.Xml;

/// <summary>
/// A shop offer of gold or energy from xml/ShopItems: count of the resource for a price.
/// </summary>
public class ResourcesOfferInfo : XmlInfo
{
	public ResourcesOfferInfo()
	{
	}

	public ValueType valueType { get; private set; }

	public int price { get; private set; }

	public int count { get; private set; }

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		this.valueType = (ValueType)Enum.Parse(typeof(ValueType), base.ParseString(xml.Attributes.GetNamedItem("valueType")));
		this.price = base.ParseInt(xml.Attributes.GetNamedItem("price"));
		this.count = base.ParseInt(xml.Attributes.GetNamedItem("count"));
	}
}
