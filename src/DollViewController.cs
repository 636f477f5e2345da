using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The doll on the equipment screen, wearing the player's items: one image per worn item on each
/// body part (the boots on both legs).
/// </summary>
public class DollViewController : MonoBehaviour
{
    public Image helmetImage;
    public Image chestguardImage;
    public Image leftBootImage;
    public Image rightBootImage;
    public Image leftHandImage;
    public Image rightHandImage;

    /// <summary>
    /// The items as worn, each sprite named like its item's id.
    /// </summary>
    public Sprite[] clothSprites;

    Dictionary<string, Sprite> spritesDictionary;

    /// <summary>
    /// Reads the sprites and shows the doll bare.
    /// </summary>
    public void Init()
    {
        InitDictionary();
        foreach (Image image in new[] { helmetImage, chestguardImage, leftBootImage, rightBootImage, leftHandImage, rightHandImage })
        {
            SetSprite(image, null);
        }
    }

    /// <summary>
    /// Shows the item on that body part; an empty id takes it off.
    /// </summary>
    public void SetCloth(BodyPart bodyPart, string itemID)
    {
        Sprite sprite = GetSprite(itemID);
        switch (bodyPart)
        {
            case BodyPart.Head:
                SetSprite(helmetImage, sprite);
                break;
            case BodyPart.Chest:
                SetSprite(chestguardImage, sprite);
                break;
            case BodyPart.Legs:
                SetSprite(leftBootImage, sprite);
                SetSprite(rightBootImage, sprite);
                break;
            case BodyPart.LeftHand:
                SetSprite(leftHandImage, sprite);
                break;
            case BodyPart.RightHand:
                SetSprite(rightHandImage, sprite);
                break;
        }
    }

    Sprite GetSprite(string itemID)
    {
        if (string.IsNullOrEmpty(itemID))
        {
            return null;
        }
        InitDictionary();
        Sprite sprite;
        if (!spritesDictionary.TryGetValue(itemID, out sprite))
        {
            Debug.LogWarning("No doll sprite for item " + itemID);
        }
        return sprite;
    }

    void InitDictionary()
    {
        if (spritesDictionary != null)
        {
            return;
        }
        spritesDictionary = new Dictionary<string, Sprite>();
        if (clothSprites != null)
        {
            foreach (Sprite sprite in clothSprites)
            {
                if (!spritesDictionary.ContainsKey(sprite.name))
                {
                    spritesDictionary.Add(sprite.name, sprite);
                }
            }
        }
    }

    /// <summary>
    /// A part with nothing worn is hidden rather than drawn as a blank rectangle.
    /// </summary>
    static void SetSprite(Image image, Sprite sprite)
    {
        image.sprite = sprite;
        image.enabled = sprite != null;
    }
}
