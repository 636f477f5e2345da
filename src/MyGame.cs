using UnityEngine;

/// <summary>
/// The fight scene's Game: keeps the fight's start time and score and shows its finish.
/// </summary>
public class MyGame : Game
{
    [HideInInspector]
    public float startTime;
    [HideInInspector]
    public int score;

    /// <summary>
    /// Shows the finish popup: the stars on a win, the lose screen otherwise.
    /// </summary>
    public void Complete(bool success, int stars)
    {
        finishPopup.GetComponent<MyFinish>().ShowFinish(success ? stars : 0);
    }
}
