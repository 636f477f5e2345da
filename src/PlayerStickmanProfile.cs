/*
 * Keeps the player's level, experience, gold, crystals and the item id worn on each of five body
 * parts in PlayerPrefs under fixed keys, so values survive restarts and every accessor reads
 * storage directly. The int setters for experience, gold and crystals raise their change event
 * only when a listener exists and the value differs, and they raise it before writing, so a
 * handler reading the property still sees the old value. AddExpierence derives the level from
 * total experience, raises OnLevelUp and grants crystals on a rise, and pins experience once the
 * top level is reached.
 */
using System;
using UnityEngine;

public static class PlayerStickmanProfile
{
    public const int maxPlayerLevel = 10;

    public static event Action<int> OnLevelUp;

    public static event Action<int> OnExpierenceChange;

    public static event Action<int> OnGoldChanged;

    public static event Action<int> OnCrystalChanged;

    private static int defaultGold;

    private static int defaultCrystal;

    /// <summary>
    /// Main.CheckBuildParams runs before the build params are read; their unlock flag picks the
    /// starting gold and crystals, which apply only while no stored balance exists.
    /// </summary>
    static PlayerStickmanProfile()
    {
        Main.CheckBuildParams();
        if (AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().unlock)
        {
            defaultGold = 1000000;
            defaultCrystal = 1000;
        }
        else
        {
            defaultGold = 0;
            defaultCrystal = 0;
        }
    }

    public static int PlayerLevel
    {
        get
        {
            // A fresh install with no saved key starts at level 1.
            return PlayerPrefs.GetInt("playerStickmanLevel", 1);
        }
        set
        {
            // Accepts 1 to maxPlayerLevel; anything else is logged and the stored level stays as
            // it was.
            if (value > 0 && value <= maxPlayerLevel)
            {
                PlayerPrefs.SetInt("playerStickmanLevel", value);
            }
            else
            {
                Debug.LogError("Wrong player level number. Available numbers: 0 ... " + maxPlayerLevel + ". Your number: " + value);
            }
        }
    }

    public static string LeftHandId
    {
        get
        {
            return PlayerPrefs.GetString("playerStickmanLeftHandID", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("playerStickmanLeftHandID", value);
        }
    }

    public static string RightHandId
    {
        get
        {
            return PlayerPrefs.GetString("playerStickmanRightHandID", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("playerStickmanRightHandID", value);
        }
    }

    public static string HelmetId
    {
        get
        {
            return PlayerPrefs.GetString("playerStickmanHelmetID", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("playerStickmanHelmetID", value);
        }
    }

    public static string ChestGuardId
    {
        get
        {
            return PlayerPrefs.GetString("playerStickmanChestguardID", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("playerStickmanChestguardID", value);
        }
    }

    public static string BootsId
    {
        get
        {
            return PlayerPrefs.GetString("playerStickmanBootsID", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("playerStickmanBootsID", value);
        }
    }

    public static int currentExpierence
    {
        get
        {
            return PlayerPrefs.GetInt("playerStickmanExpierence", 0);
        }
        set
        {
            // Comparing against the stored value keeps repeated writes of the same number from
            // firing the event.
            if (OnExpierenceChange != null && currentExpierence != value)
            {
                OnExpierenceChange(value);
            }

            PlayerPrefs.SetInt("playerStickmanExpierence", value);
        }
    }

    public static void AddExpierence(int expierence)
    {
        Debug.Log("expierence added: " + expierence);

        var newExpierence = currentExpierence + expierence;

        var oldLevel = PlayerLevel;
        // The level comes from the new total, not from the amount added: with 90 stored and 20
        // added, the lookup is done for 110.
        var newLevel = AllXmlParameters.baseParametersInfo.GetLevelNumber(newExpierence);

        // A jump of several levels at once still stores only the final level, fires OnLevelUp once
        // and grants 5 crystals once; OnLevelUp runs before the experience is saved, so handlers
        // see the previous experience.
        if (oldLevel < newLevel)
        {
            Debug.Log("new Level " + newLevel);
            PlayerLevel = newLevel;
            if (OnLevelUp != null)
            {
                Debug.Log("onLevelUp event ");
                OnLevelUp(newLevel);
            }

            AddCrystal(5);
        }

        // At the top level the stored experience is replaced by the value the parameters give for
        // that level, so further gains do not keep accumulating.
        if (newLevel == maxPlayerLevel)
        {
            newExpierence = AllXmlParameters.baseParametersInfo.GetBaseParameters(PlayerLevel).expierence;
        }

        currentExpierence = newExpierence;
    }

    public static int Gold
    {
        get
        {
            return PlayerPrefs.GetInt("stickman_gold", defaultGold);
        }
        set
        {
            if (OnGoldChanged != null && Gold != value)
            {
                OnGoldChanged(value);
            }
            PlayerPrefs.SetInt("stickman_gold", value);
        }
    }

    public static void AddGold(int value)
    {
        Debug.Log("Gold added: " + value);
        Gold += value;
    }

    public static void RemoveGold(int value)
    {
        var currentGold = Gold;
        // A cost above the balance is refused with a warning and nothing changes; a cost equal to
        // it leaves 0.
        if (value > currentGold)
        {
            Debug.LogWarning("You have not enough gold");
            return;
        }
        Gold = currentGold - value;
    }

    public static int Crystal
    {
        get
        {
            return PlayerPrefs.GetInt("stickman_crystal", defaultCrystal);
        }
        set
        {
            if (OnCrystalChanged != null && Crystal != value)
            {
                OnCrystalChanged(value);
            }
            PlayerPrefs.SetInt("stickman_crystal", value);
        }
    }

    public static void AddCrystal(int value)
    {
        Debug.Log("Crystal added: " + value);
        Crystal += value;
    }

    public static void RemoveCrystal(int value)
    {
        var currentCrystal = Crystal;
        if (value > currentCrystal)
        {
            Debug.LogWarning("You have not enough crystals");
            return;
        }
        Crystal = currentCrystal - value;
    }

    public static string GetItemID(BodyPart bodyPart)
    {
        // Any body part without a slot here yields an empty string, the same value an unset slot
        // returns.
        switch (bodyPart)
        {
            case BodyPart.Head:
                return HelmetId;
            case BodyPart.Chest:
                return ChestGuardId;
            case BodyPart.Legs:
                return BootsId;
            case BodyPart.LeftHand:
                return LeftHandId;
            case BodyPart.RightHand:
                return RightHandId;
            default:
                return string.Empty;
        }
    }

    public static void SetItemID(BodyPart bodyPart, string id)
    {
        // Body parts not listed are ignored, so nothing is written for them.
        switch (bodyPart)
        {
            case BodyPart.Head:
                HelmetId = id;
                break;
            case BodyPart.Chest:
                ChestGuardId = id;
                break;
            case BodyPart.Legs:
                BootsId = id;
                break;
            case BodyPart.LeftHand:
                LeftHandId = id;
                break;
            case BodyPart.RightHand:
                RightHandId = id;
                break;
        }
    }
}
