using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One level of xml/levels: its enemies ("enemy" elements) and its rewards per star.
/// </summary>
public class LevelInfo : XmlInfo
{
	private int goldPerStar;
	private int crystalPerStar;
	private int expierencePerStar;

	public LevelInfo(int id)
	{
		this.id = id;
		this.items = new List<StickmanParametersInfo>();
	}

	/// <summary>
	/// The level number, counted from 1 across all themes.
	/// </summary>
	public int id { get; private set; }

	/// <summary>
	/// The enemies, in the order they are placed in the arena.
	/// </summary>
	public List<StickmanParametersInfo> items { get; private set; }

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		this.goldPerStar = base.ParseInt(xml.Attributes.GetNamedItem("goldPerStar"));
		this.crystalPerStar = base.ParseInt(xml.Attributes.GetNamedItem("crystalPerStar"));
		this.expierencePerStar = base.ParseInt(xml.Attributes.GetNamedItem("expierencePerStar"));
		foreach (XmlNode enemyNode in xml.SelectNodes("enemy"))
		{
			StickmanParametersInfo enemy = new StickmanParametersInfo();
			enemy.Parse(enemyNode);
			items.Add(enemy);
		}
	}

	/// <summary>
	/// Only stars above the best result stored so far pay: for example a best of 1 and a new
	/// result of 3 pay two stars, and no improvement pays 0.
	/// </summary>
	private static int CountNewStars(int bestStars, int newStars)
	{
		return Math.Max(0, newStars - bestStars);
	}

	public int GetGoldReward(int bestStars, int newStars)
	{
		return goldPerStar * CountNewStars(bestStars, newStars);
	}

	public int GetCrystalReward(int bestStars, int newStars)
	{
		return crystalPerStar * CountNewStars(bestStars, newStars);
	}

	public int GetExpierenceReward(int bestStars, int newStars)
	{
		return expierencePerStar * CountNewStars(bestStars, newStars);
	}
}
