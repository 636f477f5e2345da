/*
 * Turns mouse or touch input into steering for the player's ragdoll: each frame during play,
 * Update invokes a replaceable delegate that defaults to TouchControl. TouchControl decides
 * whether the mouse or one tracked finger is steering, then sets the move script's moveVector
 * toward the pointer's world position scaled by maxSpeed, or clears isControl. The playerFighter
 * setter caches that move script, so it has to be assigned before play starts; the Click methods
 * forward UI buttons to the fighter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class MyUICanvas : MonoBehaviour
{
    private Camera mainCamera;

    /// <summary>
    /// A public field, so other code can swap TouchControl for another control routine.
    /// </summary>
    public Action OnPlayerStickmanControlUpdate;

    void Awake()
    {
        mainCamera = Camera.main;
        OnPlayerStickmanControlUpdate = TouchControl;
    }

    /// <summary>
    /// Picks the first touch that is still active and not over a UI element, storing it in
    /// currentTouch as a side effect.
    /// </summary>
    private bool FindNewTouch(Touch[] allTouches)
    {
        foreach (Touch t in allTouches)
        {
            if (t.phase != TouchPhase.Canceled && t.phase != TouchPhase.Ended && !EventSystem.current.IsPointerOverGameObject(t.fingerId))
            {
                currentTouch = t;
                return true;
            }
        }
        return false;
    }

    private bool isMouseControl;
    private bool isTouchControl;
    private Touch currentTouch;
    private bool isControlTouched;
    private int currentControllerTouchId;
    private void TouchControl()
    {
        if (Input.touchCount == 0)
        {
            // Only a press off the UI starts mouse steering; releasing anywhere ends it.
            if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                isMouseControl = true;
            } else if (Input.GetMouseButtonUp(0)) {
                isMouseControl = false;
            }
            isTouchControl = false;
            currentControllerTouchId = -1;
        }
        else
        {
            Touch[] allTouches = Input.touches;
            if (isTouchControl)
            {
                // stick's touch for control
                int currentTouchIndex = System.Array.FindIndex(allTouches, t => t.fingerId == currentControllerTouchId);
                if (currentTouchIndex > -1)
                {
                    currentTouch = allTouches[currentTouchIndex];
                    if (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled)
                    {
                        if (FindNewTouch(allTouches))
                        {
                            currentControllerTouchId = currentTouch.fingerId;
                        }
                        else
                        {
                            isTouchControl = false;
                            currentControllerTouchId = -1;
                        }
                    }
                }
                else if (FindNewTouch(allTouches))
                {
                    currentControllerTouchId = currentTouch.fingerId;
                }
                else
                {
                    isTouchControl = false;
                    currentControllerTouchId = -1;
                }
            }
            else if (FindNewTouch(allTouches))
            {
                isTouchControl = true;
                currentControllerTouchId = currentTouch.fingerId;
            }
        }

        // Mouse steering wins when both flags are set.
        if (isMouseControl)
        {
            Vector2 dir = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            playerMoveScript.isControl = true;
            // Example: pointer at (3,1), head at (1,1) and maxSpeed 5 give moveVector (10,0); the
            // world point is cut to x and y.
            playerMoveScript.moveVector = (dir - (Vector2)playerFighter.Head.transform.position) * playerFighter.totalParameters.maxSpeed;
        }
        else if (isTouchControl)
        {
            Vector2 dir = mainCamera.ScreenToWorldPoint(currentTouch.position);
            playerMoveScript.isControl = true;
            playerMoveScript.moveVector = (dir - (Vector2)playerFighter.Head.transform.position) * playerFighter.totalParameters.maxSpeed;
        }
        else
        {
            playerMoveScript.isControl = false;
        }
    }

    void Update() {
        // Skipped before the game starts and while the finish or pause popup is showing.
        if (!GameController.isGameStarted || Game.instance.finishPopup.isShowing || Game.instance.pausePopup.isShowing)
            return;
        OnPlayerStickmanControlUpdate();
    }

    private RagdollController _playerFighter;

    public RagdollController playerFighter
    {
        get { return _playerFighter;}
        set { 
            _playerFighter = value; 
            // Reads Head, so the assigned fighter must not be null.
            playerMoveScript = playerFighter.Head.GetComponent<RagdollMoveController>();
        }
    }
    public RagdollMoveController playerMoveScript;
    public void PunchClick()
    {
        playerFighter.startarm();
    }
    public void KickClick()
    {
        playerFighter.startleg();
    }
    public void ShotClick()
    {
    }
}
