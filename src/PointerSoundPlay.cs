/*
 * Plays one sound when a pointer goes down on this UI object and another when the click completes,
 * muting both while a Selectable on the same object is non-interactable unless
 * playIfInteractibleFalse is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerSoundPlay : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
{
    public NTSound downSound;
    public NTSound upSound;
    public bool playIfInteractibleFalse = false;

    private Selectable selectableObject;

    void Awake()
    {
        selectableObject = GetComponent<Selectable>();
    }

    bool AllowPlay()
    {
        // With no Selectable attached, sounds always play.
        if (playIfInteractibleFalse || selectableObject == null || selectableObject.interactable)
            return true;
        return false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (downSound != null && AllowPlay())
            downSound.PlayOneShot();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (upSound != null && AllowPlay())
            upSound.PlayOneShot();
    }
}
