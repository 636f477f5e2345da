/*
 * Loads the shop's booster, gold and energy offers from one XML asset. The base constructor calls
 * Parse, which fills the five lists in document order. If the asset is missing, Parse never runs
 * and every getter gives an empty array.
 */
using System.Collections.Generic;
using System.Xml;
using InAppPurchaser;

/// <summary>
/// The shop's booster, gold and energy offers. Each group of the asset ("medicines", "shields",
/// "rages", "gold", "energy") lists its "offer" elements in the order the shop shows them.
/// </summary>
public class ShopAdditionalItemsInfo : XmlInfo
{
	/// <summary>
	/// These are created here because field initializers run before the base constructor calls
	/// Parse. If they were created in a constructor body instead, they would still be null when
	/// Parse adds to them.
	/// </summary>
	private List<BoosterOfferInfo> medicines = new List<BoosterOfferInfo>();
	private List<BoosterOfferInfo> shields = new List<BoosterOfferInfo>();
	private List<BoosterOfferInfo> rages = new List<BoosterOfferInfo>();
	private List<ResourcesOfferInfo> goldOffers = new List<ResourcesOfferInfo>();
	private List<ResourcesOfferInfo> energyOffers = new List<ResourcesOfferInfo>();

	public ShopAdditionalItemsInfo(string assetName) : base(assetName)
	{
	}

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		// A group absent from the document selects no nodes and leaves its list empty. The booster
		// type comes from the group, not from the offer element.
		ParseBoosters(xml.SelectNodes("medicines/offer"), BoosterType.Health, medicines);
		ParseBoosters(xml.SelectNodes("shields/offer"), BoosterType.Shield, shields);
		ParseBoosters(xml.SelectNodes("rages/offer"), BoosterType.Rage, rages);
		ParseResources(xml.SelectNodes("gold/offer"), goldOffers);
		ParseResources(xml.SelectNodes("energy/offer"), energyOffers);
	}

	private static void ParseBoosters(XmlNodeList nodes, BoosterType boosterType, List<BoosterOfferInfo> offers)
	{
		foreach (XmlNode node in nodes)
		{
			BoosterOfferInfo offer = new BoosterOfferInfo(boosterType);
			offer.Parse(node);
			offers.Add(offer);
		}
	}

	/// <summary>
	/// Each offer's valueType must name a ValueType member exactly, or Enum.Parse throws out of the
	/// constructor.
	/// </summary>
	private static void ParseResources(XmlNodeList nodes, List<ResourcesOfferInfo> offers)
	{
		foreach (XmlNode node in nodes)
		{
			ResourcesOfferInfo offer = new ResourcesOfferInfo();
			offer.Parse(node);
			offers.Add(offer);
		}
	}

	public BoosterOfferInfo[] GetAllMedicines()
	{
		return medicines.ToArray();
	}

	public BoosterOfferInfo[] GetAllShields()
	{
		return shields.ToArray();
	}

	public BoosterOfferInfo[] GetAllRages()
	{
		return rages.ToArray();
	}

	/// <summary>
	/// Gold bought with crystals.
	/// </summary>
	public ResourcesOfferInfo[] GetAllGoldOffers()
	{
		return goldOffers.ToArray();
	}

	public ResourcesOfferInfo[] GetAllEnergyOffers()
	{
		return energyOffers.ToArray();
	}
}
