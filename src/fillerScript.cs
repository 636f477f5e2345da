using UnityEngine;

/// <summary>
/// Shows the fighter's lost health on a body part's sprite: white when unhurt, red when all is
/// lost.
/// </summary>
public class fillerScript : MonoBehaviour
{
    public Color damagedColor = Color.red;

    SpriteRenderer spriteRenderer;

    /// <summary>
    /// progress is the share of health lost, clamped to 0..1; the sprite's alpha is kept.
    /// </summary>
    public void UpdateFill(float progress)
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                return;
            }
        }

        Color color = Color.Lerp(Color.white, damagedColor, Mathf.Clamp01(progress));
        color.a = spriteRenderer.color.a;
        spriteRenderer.color = color;
    }
}
