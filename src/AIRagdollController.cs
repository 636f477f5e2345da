using UnityEngine;

/// <summary>
/// Steers an AI fighter toward the player's body, the way MyUICanvas steers the player toward the
/// pointer, and spins its arms when close. Sits on the ragdoll's Head beside RagdollMoveController.
/// </summary>
public class AIRagdollController : MonoBehaviour
{
    /// <summary>
    /// Distance from the player's body at which the arms are spun.
    /// </summary>
    public float attackDistance = 2f;

    /// <summary>
    /// Least time in seconds between two arm spins; a spin lasts 5 s, so the arms rest a moment
    /// before the next.
    /// </summary>
    public float attackCooldown = 6f;

    RagdollController ragdollController;
    RagdollMoveController moveController;
    float nextAttackTime;

    void Start()
    {
        ragdollController = transform.parent.GetComponent<RagdollController>();
        moveController = GetComponent<RagdollMoveController>();
    }

    void Update()
    {
        if (!GameController.isGameStarted || !ragdollController.isActive)
        {
            return;
        }

        // Stands still while the game is paused.
        if (Game.instance.pausePopup.isShowing)
        {
            moveController.moveVector = Vector2.zero;
            return;
        }

        RagdollController player = FightersController.instance.playerRagdollController;
        if (player == null || !player.isActive)
        {
            return;
        }

        Vector2 toPlayer = (Vector2)player.Body.transform.position - (Vector2)transform.position;
        // RagdollMoveController caps the speed at maxSpeed, so it slows down only when close.
        moveController.moveVector = toPlayer * ragdollController.totalParameters.maxSpeed;

        if (toPlayer.magnitude <= attackDistance && Time.time >= nextAttackTime)
        {
            ragdollController.startarm();
            nextAttackTime = Time.time + attackCooldown;
        }
    }
}
