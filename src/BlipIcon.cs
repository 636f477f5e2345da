using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlipIcon : MonoBehaviour
{
    /// <summary>
    /// Whether or not the blip should begin on start
    /// </summary>
    public bool blipOnStart = true;

    /// <summary>
    /// How fast the blip tweens
    /// </summary>
    public float blipTime = 0.1f;

    /// <summary>
    /// The image that blips
    /// </summary>
    public Image blipImage;

    /// <summary>
    /// The current running tweens
    /// </summary>
    private List<LTDescr> tweens;

    /// <summary>
    /// Starts blipping again. Can be called after StopBlip
    /// if blipping is desired again.
    /// </summary>
    public void StartBlip()
    {
        // to determine when to start blipping again,
        // we'll use a delay call
        LTDescr newTween = LeanTween.delayedCall(blipTime, () =>
        {
        }).setIgnoreTimeScale(true);

        // add the tween to the list
        tweens.Add(newTween);

        // Each cycle waits blipTime unscaled seconds, so the icon keeps flashing while time is
        // paused. Blip queues the next tween before this one is removed.
        newTween.setOnComplete(() =>
        {
            // set image to inverse active status
            Blip();

            // remove tween from list
            tweens.Remove(newTween);
        });
    }

    /// <summary>
    /// The blip function, is toggled on and off to blip
    /// the image.
    /// </summary>
    private void Blip()
    {
        // One toggle per delay, so a full on-off flash takes two delays: 0.2 seconds at the
        // default blipTime of 0.1.
        blipImage.enabled = !blipImage.enabled;

        // keep callbacks going by calling StartBlip
        StartBlip();
    }

    /// <summary>
    /// Stops the blipping of the image by stopping all
    /// running tweens.
    /// </summary>
    public void StopBlip()
    {
        // Cancelling leaves the image in whichever enabled state it last had.
        foreach (LTDescr tween in tweens)
        {
            tween.cancel();
        }
    }

    /// <summary>
    /// Initialize stuff
    /// </summary>
    private void Start()
    {
        // StartBlip and StopBlip both use this list, so they depend on Start having run.
        tweens = new List<LTDescr>();

        if (blipOnStart)
        {
            StartBlip();
        }
    }

    /// <summary>
    /// Clean up callbacks when we destroy this object
    /// </summary>
    private void OnDestroy()
    {
        // stop blipping on destroy to pervent a callback
        // from being fired after destruction; without Start there is nothing to stop
        if (tweens != null)
            StopBlip();
    }
}
