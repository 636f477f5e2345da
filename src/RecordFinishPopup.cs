using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Finish popup that also shows the score and the best score.
/// </summary>
public class RecordFinishPopup : FinishPopup
{
    [Header("Record")]
    public Text scoreLabel;
    public Text highscoreLabel;

    public void Configure(bool success, int score, int highscore)
    {
        Configure(success);
        scoreLabel.text = score.ToString();
        highscoreLabel.text = highscore.ToString();
    }
}
