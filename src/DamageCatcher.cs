using UnityEngine;

/// <summary>
/// A ragdoll part that takes damage when another team's DamageDealer hits it.
/// </summary>
public class DamageCatcher : MonoBehaviour
{
    /// <summary>
    /// Set by the RagdollController above this part.
    /// </summary>
    [HideInInspector]
    public RagdollController ragdollController;

    /// <summary>
    /// Scales the damage this part takes, e.g. 1.5 for the head.
    /// </summary>
    public float damageMultiplyer = 1f;
}
