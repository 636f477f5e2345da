using System;
using UnityEngine;

/// <summary>
/// One body part of a ragdoll; fades out when the ragdoll is destroyed.
/// </summary>
public class RagdollPart : MonoBehaviour
{
    public float fadeTime = 1f;

    /// <summary>
    /// Fades the part's sprites, its stripes included, to transparent, then calls done.
    /// </summary>
    public void DestroyPart(Action done)
    {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        float[] startAlpha = new float[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            startAlpha[i] = renderers[i].color.a;
        }

        LeanTween.value(gameObject, 1f, 0f, fadeTime)
            .setOnUpdate((float part) =>
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    Color color = renderers[i].color;
                    color.a = startAlpha[i] * part;
                    renderers[i].color = color;
                }
            })
            .setOnComplete(done);
    }
}
