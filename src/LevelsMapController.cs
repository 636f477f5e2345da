/*
 * Turns the horizontal scroll position of the map into a theme index and raises an event when the
 * index changes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LevelsMapController : MonoBehaviour {
    public event Action < int > OnCurrentThemeChanged;

    public ScrollRect scrollRect;

    private int currentTheme;
    private int themesCount;

    private float[] border;



    void Start()
    {
        themesCount = StickmanLevelManager.CountThemes();

        border = new float[] { 0.2f, 0.5f, 0.8f };



        scrollRect.onValueChanged.AddListener(CheckPosition);

        CheckPosition(scrollRect.normalizedPosition);
    }

    /// <summary>
    /// The index is one plus the number of borders at or below x: 0.1 gives 1, 0.6 gives 3 and 0.9
    /// gives 4.
    /// </summary>
    void CheckPosition(Vector2 position)
    {
        int i = 0;
        for (; i < border.Length; i++)
        {
            if (position.x < border[i])
            {
                break;
            }
        }
        i++;

        // The field starts at zero and every result is at least one, so the first check in Start
        // always raises the event.
        if (currentTheme != i)
        {
            ChangeThemeIndex(i);
        }
    }


    void ChangeThemeIndex(int newValue)
    {
        currentTheme = newValue;

        if (OnCurrentThemeChanged != null)
        {
            OnCurrentThemeChanged(newValue);
        }
    }

}
