/*
 * Shows the energy level as a row of point images, plus a cross that appears when no points are
 * lit. Start calls Init, which lights the points to match EnergyController's current energy and
 * subscribes to its energy-change and infinite-energy events; OnDestroy unsubscribes. UpdateView
 * then recolors only the points between the previous count and the new one, so
 * currentVisiblePoints has to match what is on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyImageView : MonoBehaviour
{
    public Image[] points;
    public Image cross;

    /// <summary>
    /// The lit points form a prefix of the array, from index 0 up to this count minus one; Init
    /// sets them up that way and UpdateView keeps them that way.
    /// </summary>
    private int currentVisiblePoints;

    private bool inited;

    public void UpdateView(int energyValue)
    {
	    int numberOfPoints = CalculateNumberOfPoints(energyValue, EnergyController.instance.maxEnergy);

        if (currentVisiblePoints > numberOfPoints)
        {
            for (int i = currentVisiblePoints - 1; i >= numberOfPoints; i--)
            {
                HidePoint(i);
            }

            // The cross only changes when the count reaches or leaves zero.
            if (numberOfPoints == 0)
            {
                ShowCross();
            }
        }
        else if (currentVisiblePoints < numberOfPoints)
        {
            for (int i = currentVisiblePoints; i < numberOfPoints; i++)
            {
                ShowPoint(i);
            }

            // This still holds the old count, because the assignment below has not yet run, so it
            // detects leaving zero.
            if (currentVisiblePoints == 0)
            {
                HideCross();
            }
        }

        currentVisiblePoints = numberOfPoints;
    }

    private void ShowPoint(int value)
    {
        // Points are shown and hidden by color, white or clear, rather than by deactivating their
        // objects.
        points[value].color = Color.white;
    }

    private void HidePoint(int value)
    {
        points[value].color = Color.clear;
    }

    private void ShowCross()
    {
        cross.color = Color.white;
    }

    private void HideCross()
    {
        cross.color = Color.clear;
    }

    public void Init()
    {
        if (!inited)
        {
            currentVisiblePoints = CalculateNumberOfPoints(EnergyController.instance.GetEnergy(), EnergyController.instance.maxEnergy);

            for (int i = 0; i < points.Length; i++)
            {
                if (i < currentVisiblePoints)
                {
                    points[i].color = Color.white;
                }
                else
                {
                    points[i].color = Color.clear;
                }
            }

            if (currentVisiblePoints > 0)
            {
                cross.color = Color.clear;
            }
            else
            {
                cross.color = Color.white;
            }

            EnergyController.instance.OnChangeEnergyEvent += UpdateView;
            EnergyController.instance.OnInfinityEnergyEnabled += InfinityEnergyHandler;
        }
        else
        {
            Debug.Log("EnergyImageView already inited");
        }
    }

    private void InfinityEnergyHandler(bool isInfinity)
    {
        // Infinite energy fills every point by passing the maximum, whatever the stored energy is.
        if (isInfinity)
            UpdateView(EnergyController.instance.maxEnergy);
        else
            UpdateView(EnergyController.instance.GetEnergy());
    }

    private int CalculateNumberOfPoints(int value, int maxValue)
    {
        // Zero maps to no points, and because the ratio is rounded up, any positive value, however
        // small, lights at least one point.
        if (value == 0)
        {
            return 0;
        }

        // For example, energy 3 out of a maximum of 10 with 5 points gives 0.3 * 5 = 1.5, which
        // rounds up to 2; values above the maximum are capped at the number of points.
        float ratio = (float)value / maxValue;
        ratio *= points.Length;

        return Mathf.Min(points.Length, Mathf.CeilToInt(ratio));
    }

    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        EnergyController.instance.OnChangeEnergyEvent -= UpdateView;
        EnergyController.instance.OnInfinityEnergyEnabled -= InfinityEnergyHandler;
    }
}
