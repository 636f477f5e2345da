/*
 * Stores the player's persistent values (first launch flag, score, highscore, per-id scores, hint
 * flag, gold, difficulty) in PlayerPrefs, reached through one lazily created shared instance. No
 * state lives in the object itself: each property reads its PlayerPrefs key on every get. Most
 * getters write a default the first time a key is missing, and each of those writes, like every
 * setter, is followed by save(). This means a value is flushed to disk as soon as it is first read
 * or changed.
 */
using UnityEngine;

public class BaseProfile
{
    static BaseProfile _instance;

    public static BaseProfile  instance
    {
        get
        {
            // Created on first access, so any caller can use instance without setup.
            if (_instance == null)
            {
                _instance = new BaseProfile();
            }
            return _instance;
        }
    }

    /// <summary>
    /// No default is written here: a missing key reads as 1, so this is true until something sets
    /// it false.
    /// </summary>
    public bool firstLaunch { 
        get {
            return PlayerPrefs.GetInt("firstLaunch", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("firstLaunch", value ? 1 : 0);
            save();
        }
    }

    public int score {
        get {
            if (!PlayerPrefs.HasKey("score"))
            {
                PlayerPrefs.SetInt("score", 0);
                save();
            }
            return PlayerPrefs.GetInt("score");
        }
        set {
            PlayerPrefs.SetInt("score", value);
            save();
        }
    }

    public int highscore {
        get {
            if (!PlayerPrefs.HasKey("highscore"))
            {
                PlayerPrefs.SetInt("highscore", 0);
                save();
            }
            return PlayerPrefs.GetInt("highscore");
        }
        set {
            PlayerPrefs.SetInt("highscore", value);
            save();
        }
    }

    /// <summary>
    /// Each id gets its own key made by appending the id, e.g. id 3 uses "score3". It starts at 0
    /// the first time it is read.
    /// </summary>
    public int getScore(int id)
    {
        if (!PlayerPrefs.HasKey("score" + id))
        {
            PlayerPrefs.SetInt("score" + id, 0);
            save();
        }
        return PlayerPrefs.GetInt("score" + id);
    }

    public void setScore(int id, int value)
    {
        PlayerPrefs.SetInt("score" + id, value);
        save();
    }

    /// <summary>
    /// Defaults to true: a missing key is stored as 1 before it is read back.
    /// </summary>
    public bool needHint { 
        get {
            if (!PlayerPrefs.HasKey("needHint"))
            {
                PlayerPrefs.SetInt("needHint", 1);
                save();
            }
            return PlayerPrefs.GetInt("needHint") == 1;
        }
        set {
            PlayerPrefs.SetInt("needHint", (value) ? 1 : 0);
            save();
        }
    }

    public int gold {
        get {
            // The first read seeds gold according to Main.unlock, and the stored value is used
            // from then on, even if Main.unlock changes.
            if (!PlayerPrefs.HasKey("gold"))
            {
                PlayerPrefs.SetInt("gold", Main.unlock ? 9999999 : 0);
                save();
            }

            return PlayerPrefs.GetInt("gold");
        }
        set {
            PlayerPrefs.SetInt("gold", value);
            save();
        }
    }

    public int difficulty
    {
        get
        {
            if (!PlayerPrefs.HasKey("difficulty"))
            {
                PlayerPrefs.SetInt("difficulty", 0);
                save();
            }

            return PlayerPrefs.GetInt("difficulty");
        }
        set
        {
            PlayerPrefs.SetInt("difficulty", value);
            save();
        }
    }

    /// <summary>
    /// Called after each write above so changes reach disk without waiting for the application to
    /// quit.
    /// </summary>
    public void save() {
        PlayerPrefs.Save();
    }
}
