using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The template's level store: which level is played and each level's state read from
/// PlayerPrefs. Only level 0 is available at first.
/// </summary>
public class LevelManager
{
    static LevelManager _instance;

    public static LevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelManager();
            }
            return _instance;
        }
    }

    public int currentLevel;
    public int levelsTotal;

    /// <summary>
    /// Each level is read once, so every call for an index returns the same object.
    /// </summary>
    Dictionary<int, Level> levels = new Dictionary<int, Level>();

    public Level GetLevelPrefs(int index)
    {
        Level level;
        if (!levels.TryGetValue(index, out level))
        {
            string key = "level" + index + "_";
            level = new Level(
                PlayerPrefs.GetInt(key + "available", index == 0 ? 1 : 0) == 1,
                PlayerPrefs.GetInt(key + "completed", 0) == 1,
                PlayerPrefs.GetInt(key + "stars", 0),
                PlayerPrefs.GetInt(key + "visited", 0) == 1);
            levels.Add(index, level);
        }
        return level;
    }

    public Level currentLevelPrefs
    {
        get
        {
            return GetLevelPrefs(currentLevel);
        }
    }
}
