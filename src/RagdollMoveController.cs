/*
 * Drives a ragdoll part by setting its velocity straight from moveVector on each physics step.
 * This happens only when control is on and the parent's RagdollController is active. moveVector is
 * scaled down in place to the fighter's maximum speed, so (6, 8) with a maximum of 5 becomes (3,
 * 4).
 */
using UnityEngine;

public class RagdollMoveController : MonoBehaviour
{
    public Vector2 moveVector;

    public bool isControl;

    RagdollController ragdollController;
    Rigidbody2D currentRigidbody;

    int savedParameterSpeed = -1;
    float savedSpeed = -1;

    // Use this for initialization
    void Start()
    {
        moveVector = new Vector2();
        // Expects the RagdollController on the parent object and a Rigidbody2D on this one.
        ragdollController = transform.parent.GetComponent<RagdollController>();
        currentRigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {

        if (isControl && ragdollController.isActive)
        {
            float moveMagnitude = moveVector.magnitude;
            float maxSpeed = GetMaxSpeed();
            if (moveMagnitude > maxSpeed)
            {
                float normalization = maxSpeed / moveMagnitude;
                moveVector *= normalization;
            }

            currentRigidbody.velocity = moveVector;
        }
    }

    /// <summary>
    /// Returns the fighter's current maxSpeed, recomputing the cached value only when the parameter
    /// changes.
    /// </summary>
    float GetMaxSpeed()
    {
        var param = ragdollController.totalParameters.maxSpeed;
        if (param == savedParameterSpeed)
        {
            return savedSpeed;
        }

        savedParameterSpeed = param;
        savedSpeed = param;
        return savedSpeed;
    }
}
