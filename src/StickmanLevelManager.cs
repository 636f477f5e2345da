/*
 * Keeps the player's level progress in static state backed by PlayerPrefs: the number of levels
 * passed, the best stars for each level and the level currently chosen. Level data comes from a
 * MyLevelsInfo loaded from xml/levels in the static constructor, which also reads every level's
 * stars once; passed levels are read on first request. Level numbers are 1-based, so level n uses
 * stars index n - 1 and key stars_n.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class StickmanLevelManager
{
	private static int _currentLevelNumber;

	private static int[] levelStars;

	private static MyLevelsInfo myLevelsInfo;

	static StickmanLevelManager()
	{
		// -1 marks both values as unset: the level getter then picks a default, and passed levels
		// are loaded from PlayerPrefs on first use.
		_currentLevelNumber = -1;
		_passedLevels = -1;

		myLevelsInfo = new MyLevelsInfo("xml/levels");

		levelStars = new int[myLevelsInfo.CountLevels()];
		for (int i = 0; i < levelStars.Length; i++)
			levelStars[i] = PlayerPrefs.GetInt(String.Format("stars_{0}", i + 1), 0);
	}

	public static int currentLevelNumber
	{
		get
		{
			// An unset or out-of-range level falls back to the one after the last passed, and to the
			// last level once all are passed. Example: 4 passed gives 5.
			if (_currentLevelNumber < 1 || _currentLevelNumber > myLevelsInfo.CountLevels())
				_currentLevelNumber = Mathf.Min(GetPassedLevels() + 1, myLevelsInfo.CountLevels());

			return _currentLevelNumber;
		}

		set
		{
			if (value < 1 || value > myLevelsInfo.CountLevels())
			{
				Debug.LogError("incorrect level number");
				return;
			}

			_currentLevelNumber = value;
		}
	}

	private static int _passedLevels;

	public static int GetPassedLevels()
	{
		if (_passedLevels == -1)
			_passedLevels = PlayerPrefs.GetInt("stickman_passedLevels", 0);

		return _passedLevels;
	}

	public static void SetPassedLevels(int value)
	{
		// Writes and saves only when the value actually changes.
		if(value != _passedLevels)
		{
			_passedLevels = value;
			PlayerPrefs.SetInt("stickman_passedLevels", value);
			PlayerPrefs.Save();
		}
	}

	public static bool GetIsLevelOpened(int level)
	{
        Main.CheckBuildParams();
        if (AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().unlock)
            return true;

		// A level opens once the level before it is passed, so 3 passed opens levels 1 to 4,
		// unless the build parameters unlock every level.
		return GetPassedLevels() >= level - 1;
	}

	public static bool GetIsLevelPassed(int level)
	{
		return GetPassedLevels() >= level;
	}

	public static int GetStars(int level)
	{
        return levelStars[level - 1];
	}

	public static void SetStars(int level, int value)
	{
		string key = String.Format("stars_{0}", level);
		// Only a better score is kept and saved; a lower one is ignored.
		if (value > GetStars(level))
		{
			levelStars[level - 1] = value;
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
		}
	}

	public static int GetThemeStars(int themeNumber)
	{
		var themeLevels = new List<LevelInfo>(myLevelsInfo.GetSingleTheme(themeNumber));

		// Stars are summed using each theme level's id as its level number.
		var levelNumbers = themeLevels.Select(x => x.id).ToArray();

		int stars = 0;
		for (int i = 0; i < levelNumbers.Length; i++)
		{
			stars += GetStars(levelNumbers[i]);
		}

		return stars;
	}

	public static int CountMaxThemeStars(int themeNumber)
	{
		// Each level allows at most 3 stars, so a theme of 10 levels allows 30.
		return myLevelsInfo.GetSingleTheme(themeNumber).Length * 3;
	}

	public static int CountLevels()
	{
		return myLevelsInfo.CountLevels();
	}

	public static int CountThemes()
	{
		return myLevelsInfo.CountThemes();
	}

	public static LevelInfo GetLevelInfo(int levelNumber)
	{
		return myLevelsInfo.GetSingleLevel(levelNumber);
	}

	public static int GetThemeNumber(int levelNumber)
	{
		return myLevelsInfo.GetThemeNumberByLevel(levelNumber);
	}
}
