using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// All levels of xml/levels, grouped in "theme" elements of "level" elements. Themes and levels
/// are numbered from 1 in the asset's order, levels straight on across themes.
/// </summary>
public class MyLevelsInfo : XmlInfo
{
	private List<LevelInfo[]> themes = new List<LevelInfo[]>();
	private List<LevelInfo> levels = new List<LevelInfo>();

	public MyLevelsInfo(string assetName) : base(assetName)
	{
	}

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		foreach (XmlNode themeNode in xml.SelectNodes("theme"))
		{
			List<LevelInfo> themeLevels = new List<LevelInfo>();
			foreach (XmlNode levelNode in themeNode.SelectNodes("level"))
			{
				LevelInfo level = new LevelInfo(levels.Count + 1);
				level.Parse(levelNode);
				levels.Add(level);
				themeLevels.Add(level);
			}
			themes.Add(themeLevels.ToArray());
		}
	}

	public int CountLevels()
	{
		return levels.Count;
	}

	public int CountThemes()
	{
		return themes.Count;
	}

	/// <summary>
	/// The levels of a theme; a theme number out of range is logged and gives no levels.
	/// </summary>
	public LevelInfo[] GetSingleTheme(int themeNumber)
	{
		if (themeNumber < 1 || themeNumber > themes.Count)
		{
			Debug.LogError("Wrong theme number: " + themeNumber);
			return new LevelInfo[0];
		}

		return themes[themeNumber - 1];
	}

	/// <summary>
	/// A level number out of range is logged and gives null.
	/// </summary>
	public LevelInfo GetSingleLevel(int levelNumber)
	{
		if (levelNumber < 1 || levelNumber > levels.Count)
		{
			Debug.LogError("Wrong level number: " + levelNumber);
			return null;
		}

		return levels[levelNumber - 1];
	}

	/// <summary>
	/// The number of the theme holding the level; a level number out of range is logged and
	/// gives 0.
	/// </summary>
	public int GetThemeNumberByLevel(int levelNumber)
	{
		for (int i = 0; i < themes.Count; i++)
		{
			foreach (LevelInfo level in themes[i])
			{
				if (level.id == levelNumber)
					return i + 1;
			}
		}

		Debug.LogError("Wrong level number: " + levelNumber);
		return 0;
	}
}
