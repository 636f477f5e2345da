using UnityEngine;

/// <summary>
/// A ragdoll part that hurts the fighters of other teams it hits while the fight runs.
/// </summary>
public class DamageDealer : MonoBehaviour
{
    /// <summary>
    /// Set by the RagdollController above this part.
    /// </summary>
    [HideInInspector]
    public RagdollController ragdollController;

    /// <summary>
    /// Scales the damage this part deals, e.g. 1.5 for a fist.
    /// </summary>
    public float damageMultiplyer = 1f;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!GameController.isGameStarted || ragdollController == null || !ragdollController.isActive)
        {
            return;
        }

        DamageCatcher catcher = coll.collider.GetComponent<DamageCatcher>();
        if (catcher == null)
        {
            catcher = coll.gameObject.GetComponent<DamageCatcher>();
        }
        if (catcher == null || catcher.ragdollController == null)
        {
            return;
        }

        // Own parts and team mates are never hurt, nor a fighter that is down or switched off.
        RagdollController target = catcher.ragdollController;
        if (target.team == ragdollController.team || !target.isActive)
        {
            return;
        }

        FightersController.DealDamage(this, catcher, coll);
    }
}
