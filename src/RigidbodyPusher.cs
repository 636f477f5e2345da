using UnityEngine;

/// <summary>
/// Marks a ragdoll part that pushes other bodies; knows its fighter.
/// </summary>
public class RigidbodyPusher : MonoBehaviour
{
    /// <summary>
    /// Set by the RagdollController above this part.
    /// </summary>
    [HideInInspector]
    public RagdollController ragdollController;
}
