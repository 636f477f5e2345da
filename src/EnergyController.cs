using System;
using UnityEngine;

/// <summary>
/// Energy spent on fights, kept in PlayerPrefs; full at first.
/// </summary>
public class EnergyController
{
    const string EnergyKey = "stickman_energy";

    static EnergyController _instance;

    public static EnergyController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EnergyController();
            }
            return _instance;
        }
    }

    public int maxEnergy = 10;

    /// <summary>
    /// Raised with the new amount after every change.
    /// </summary>
    public event Action<int> OnChangeEnergyEvent;

#pragma warning disable 0067
    /// <summary>
    /// For an offer of unlimited energy; no offer of this build raises it.
    /// </summary>
    public event Action<bool> OnInfinityEnergyEnabled;
#pragma warning restore 0067

    public int GetEnergy()
    {
        return PlayerPrefs.GetInt(EnergyKey, maxEnergy);
    }

    /// <summary>
    /// A fight can start only with some energy left.
    /// </summary>
    public bool allowPlay
    {
        get
        {
            return GetEnergy() > 0;
        }
    }

    /// <summary>
    /// Energy may go above maxEnergy when bought.
    /// </summary>
    public void AddEnergy(int value)
    {
        if (value < 0)
        {
            Debug.LogError("cannot add negative energy");
            return;
        }
        SetEnergy(GetEnergy() + value);
    }

    /// <summary>
    /// Taking more than there is is refused with a warning and nothing changes, like RemoveGold.
    /// </summary>
    public void RemoveEnergy(int value)
    {
        if (value < 0)
        {
            Debug.LogError("cannot remove negative energy");
            return;
        }
        int currentEnergy = GetEnergy();
        if (value > currentEnergy)
        {
            Debug.LogWarning("You have not enough energy");
            return;
        }
        SetEnergy(currentEnergy - value);
    }

    void SetEnergy(int value)
    {
        PlayerPrefs.SetInt(EnergyKey, value);
        PlayerPrefs.Save();
        if (OnChangeEnergyEvent != null)
        {
            OnChangeEnergyEvent(value);
        }
    }
}
