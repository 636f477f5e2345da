/*
 * Finish popup that also shows a star rating: it configures the base finish popup, passes the star
 * count to the StarBoard, and plays the stars after the panel has opened.
 */
using UnityEngine;

[RequireComponent(typeof(PopupPanel))]
[ExecuteInEditMode]
public class StarFinishPopup : FinishPopup
{
    [Header("StarBoard")]
    public StarBoard starBoard;

    public void Configure(bool success, int stars)
    {
        Configure(success);
        starBoard.starsForShow = stars;
        // Each call adds another listener, so the stars play once the panel has finished opening.
        panel.onPanelOpened.AddListener(delegate() { starBoard.ShowStars(); });
    }
}
