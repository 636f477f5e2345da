using UnityEngine;

/// <summary>
/// A row of finish stars; ShowStars lights the first starsForShow of them.
/// </summary>
public class StarBoard : MonoBehaviour
{
    /// <summary>
    /// In order from the first; when left empty, the FinishStars under this object are used.
    /// </summary>
    public FinishStar[] stars;

    [HideInInspector]
    public int starsForShow;

    public void ShowStars()
    {
        if (stars == null || stars.Length == 0)
        {
            stars = GetComponentsInChildren<FinishStar>();
        }
        for (int i = 0; i < stars.Length && i < starsForShow; i++)
        {
            stars[i].SetActive();
        }
    }
}
