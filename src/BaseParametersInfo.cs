using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The player levels, read from the "level" elements of the asset: the first element is level 1,
/// the next level 2, and so on, with rising experience thresholds.
/// </summary>
public class BaseParametersInfo : XmlInfo
{
	/// <summary>
	/// The last one created, which is AllXmlParameters.baseParametersInfo.
	/// </summary>
	public static BaseParametersInfo instance;

	private List<BaseLevelParameters> levels = new List<BaseLevelParameters>();

	public BaseParametersInfo(string assetName) : base(assetName)
	{
		instance = this;
	}

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		foreach (XmlNode levelNode in xml.SelectNodes("level"))
		{
			BaseLevelParameters level = new BaseLevelParameters();
			level.Parse(levelNode);
			levels.Add(level);
		}
	}

	/// <summary>
	/// A level outside 1..the number of levels is logged and the nearest defined level is used.
	/// </summary>
	public BaseLevelParameters GetBaseParameters(int level)
	{
		if (level < 1 || level > levels.Count)
		{
			Debug.LogError("Wrong player level number: " + level);
			level = level < 1 ? 1 : levels.Count;
		}

		return levels[level - 1];
	}

	/// <summary>
	/// The highest level whose threshold the experience reaches, for example 0 gives level 1.
	/// </summary>
	public int GetLevelNumber(int expierence)
	{
		int levelNumber = 1;
		for (int i = 0; i < levels.Count; i++)
		{
			if (expierence >= levels[i].expierence)
				levelNumber = i + 1;
		}

		return levelNumber;
	}
}
