/*
 * Shows a finish-screen star as earned by swapping its UI image to the active sprite.
 */
using UnityEngine;

public class FinishStar : MonoBehaviour
{
    [SerializeField]
    Sprite InactiveStar;
    [SerializeField]
    Sprite ActiveStar;

    public void SetActive()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = ActiveStar;
    }
}
