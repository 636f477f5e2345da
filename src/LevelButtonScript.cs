using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level's button on the level map, with the cup showing the level's best stars.
/// </summary>
public class LevelButtonScript : MonoBehaviour
{
    public Image cupImage;

    Button button;

    /// <summary>
    /// Whether the level can be chosen: its Button's interactable.
    /// </summary>
    public bool interactible
    {
        get
        {
            return GetButton().interactable;
        }
        set
        {
            GetButton().interactable = value;
        }
    }

    public Button GetButton()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        return button;
    }

    /// <summary>
    /// 0 stars shows the empty cup, 1 bronze, 2 silver, 3 golden; the sprites are the
    /// LevelsPathController's above this button.
    /// </summary>
    public void SetStars(int stars)
    {
        LevelsPathController path = GetComponentInParent<LevelsPathController>();
        Sprite cupSprite;
        if (stars >= 3)
        {
            cupSprite = path.goldenCupSprite;
        }
        else if (stars == 2)
        {
            cupSprite = path.silverCupSprite;
        }
        else if (stars == 1)
        {
            cupSprite = path.bronzeCupSprite;
        }
        else
        {
            cupSprite = path.emptyCupSprite;
        }
        cupImage.sprite = cupSprite;
    }
}
