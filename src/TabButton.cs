/*
 * Swaps a tab's Image sprite between an active and an inactive version. Init must be called once
 * to set the starting state, and SetButtonActive changes it after that. Each method logs an error
 * and returns if it is called out of that order.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button), typeof(Image))]
public class TabButton : MonoBehaviour
{
    private Image thisImage;
    private bool isActive;
    public Sprite activeSprite;
    public Sprite inactiveSprite;

    void Awake()
    {
        // Init and SetButtonActive both rely on this cached Image, so they must run after Awake.
        thisImage = GetComponent<Image>();
    }

    private bool isInited = false;

    public void Init(bool active)
    {
        if (isInited)
        {
            Debug.LogError("Button already inited. Use SetButtonActive method");
            return;
        }

        if (active)
        {
            thisImage.sprite = activeSprite;
        }
        else
        {
            thisImage.sprite = inactiveSprite;
        }

        this.isActive = active;
        this.isInited = true;
    }

    public void SetButtonActive(bool active)
    {
        if (!isInited)
        {
            Debug.LogError("Button is not inited. Use Init method first");
            return;
        }

        // The sprite is reassigned only when the state actually changes.
        if (isActive != active)
        {
            isActive = active;
            if (active)
            {
                thisImage.sprite = activeSprite;
            }
            else
            {
                thisImage.sprite = inactiveSprite;
            }
        }
    }
}
