/*
 * Slides two menu stickmen from start markers to their scene positions after a delay. Time scale
 * is ignored, so the motion runs even while the game is paused.
 */
using UnityEngine;

public class MenuAnimation : MonoBehaviour
{
	public GameObject LeftStickman;
	public GameObject RightStickman;
	public Transform startLeftPosition;
	public Transform startRightPosition;
	public float tweenTime = 0.5f;
	public float delayTime = 0.5f;

	Vector3 endLeftPosition;
	Vector3 endRightPosition;

	void Start ()
	{
		LeanTween.cancel(LeanTween.tweenEmpty, false);		

		// The scene-placed positions are saved as end points before the figures move to their
		// start markers.
		endLeftPosition = LeftStickman.transform.position;
		endRightPosition = RightStickman.transform.position;
		LeftStickman.transform.position = startLeftPosition.position;
		RightStickman.transform.position = startRightPosition.position;
		LeanTween.delayedCall(delayTime, StartAnimation).setIgnoreTimeScale(true);
	}

	void StartAnimation ()
	{
		LeanTween.move(LeftStickman, endLeftPosition, tweenTime).setEase(LeanTweenType.easeOutQuad).setIgnoreTimeScale(true);
		LeanTween.move(RightStickman, endRightPosition, tweenTime).setEase(LeanTweenType.easeOutQuad).setIgnoreTimeScale(true);
	}
}
