/*
 * Shows or hides a tab's content, caching an optional ScrollRect on first use and scrolling it
 * back to its left edge whenever the tab is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabObject : MonoBehaviour
{
    private ScrollRect scrollRect;
    private bool inited = false;

    public void Init()
    {
        if (!inited)
        {
            scrollRect = GetComponent<ScrollRect>();
            inited = true;
        }
    }

    public void SetObjectActive(bool active)
    {
        Init();

        gameObject.SetActive(active);
        if (active && scrollRect != null)
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
    }
}
