/*
 * Drives the baby monkey's half of two scenes it plays with the cow teacher. In the spin it walks
 * in, runs to the cow and is spun. In the ball game it walks to its spot, raises
 * OnReadyToPlayBall, then catches the ball and throws it back. The throws hand control across:
 * OnBallRelease throws toward cowTeacher.ballTarget and calls the cow's GetReadyToReceiveBall, and
 * the cow does the same in return. Interrupt clears coroutines, pending Invokes and both
 * sequences.
 */
using UnityEngine;
using System.Collections;

public class BabyMonkey : CowSceneCharacters {
	
	public delegate void BabyMonkeyEvent();

	public CowTeacher cowTeacher;
	public Transform monkeyHand;

	public BallThrower ball;
	public Transform ballTarget;
	Transform ballOriginalParent;

	public event BabyMonkeyEvent OnReadyToPlayBall;

	// Use this for initialization
	void Start () {
		// Kept so OnBallRelease can take the ball out of monkeyHand and put it back under its
		// first parent.
		ballOriginalParent = ball.transform.parent;
	}

	public void StartSpinning()
	{
		// Clears any coroutine left from the other scene so two flows don't feed the same
		// animators.
		StopAllCoroutines();
		StartCoroutine(GoToSpin());
	}

	public void StartPlayBall()
	{
		StopAllCoroutines();
		StartCoroutine(PlayBall());
	}

	public void Interrupt()
	{
		StopAllCoroutines();
		// Also drops a pending PlayMonkeySpinningSound or OnMonkeyBallReceived call.
		CancelInvoke();
		rootAnimator.Play("EmptyState");
		modelAnimator.Play("EmptyState");
		rootAnimationSequence.Stop();
		modelAnimationSequence.Stop();
	}

	#region Spin
	IEnumerator GoToSpin()
	{
		rootAnimator.CrossFade("WalkToSpinInitialPosition", 0f);
		modelAnimationSequence.AddLoopingAnimation("Idle", 0.2f, Mathf.Infinity);
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
	}

	public void RunToCow()
	{
		StartCoroutine(RunToCowCoroutine());
	}

	IEnumerator RunToCowCoroutine()
	{
		rootAnimationSequence.AddOnceAnimation("WalkToSpin", "OnWalkToSpinFinished", 0f, 0f);
		modelAnimator.CrossFade("Walk", 0.2f);
		yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));
	}

	void OnReadyToStartSpin()
	{
		// The cow plays its own SpinStart and Spin clips alongside this sequence, and the spinning
		// sound is scheduled 1.5 s in.
		cowTeacher.GrabMonkeyAndSpin();
		StartCoroutine(StartSpin());
	}

	IEnumerator StartSpin()
	{
		Invoke("PlayMonkeySpinningSound", 1.5f);
		modelAnimationSequence.AddOnceAnimation("SpinningStart", "OnSpinningStartFinished", 0.1f, 0f);
		modelAnimationSequence.AddOnceAnimation("Spinning", "OnSpinningFinished", 0.2f, 0f);
		modelAnimationSequence.AddOnceAnimation("Spinning", "OnSpinningFinished", 0f, 0f);
		modelAnimationSequence.AddOnceAnimation("Spinning", "OnSpinningFinished", 0f, 0f);
		modelAnimationSequence.AddOnceAnimation("SpinningEnd", "OnSpinningEndFinished", 0f, 0f);
		modelAnimationSequence.PlaySequence();
		yield return null;
	}
	#endregion

	#region Sound
	void PlayMonkeySpinningSound()
	{
		SoundManager.PlayWithInspectorVolume("monkeyRotating", "CowInMapSounds", false, 0f, 1f);
	}
	#endregion

	#region Play Ball
	IEnumerator PlayBall()
	{
		rootAnimationSequence.AddOnceAnimation("WalkToPlayBall", "OnWalkToPlayBallFinished", 0f, 0f);
		modelAnimator.CrossFade("Walk", 0.2f);
		rootAnimationSequence.PlaySequence();
		// Polls each frame so the event fires only after the walk ends; if the cow is already in
		// place, the cow starts throwing at once.
		while (rootAnimationSequence.isRunning)
		{
			yield return null;
		}
		modelAnimator.CrossFade("Idle", 0.2f);
		if (OnReadyToPlayBall != null)
		{
			OnReadyToPlayBall();
		}
	}

	public void GetReadyToReceiveBall()
	{
		// The catch is driven by this fixed 0.39999998 s delay after the cow's release, not by the
		// ball's own position.
		Invoke("OnMonkeyBallReceived", 0.39999998f);
	}

	void OnMonkeyBallReceived()
	{
		// Stop drops the Idle loop queued by the previous round so Catch starts immediately.
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddOnceAnimation("Catch", "OnCatchFinished", 0.1f, 0.0f);
		modelAnimationSequence.AddOnceAnimation("Throwing", "OnThrowingFinished", 0.1f, 0.0f);
		modelAnimationSequence.AddLoopingAnimation("Idle", 0.2f, Mathf.Infinity);
		modelAnimationSequence.PlaySequence();
	}

	void OnMonkeyReceiveBall()
	{
		// Parented to the hand, the ball follows the Catch and Throwing clips until OnBallRelease.
		ball.transform.parent = monkeyHand;
	}

	void OnBallRelease()
	{
		ball.transform.parent = ballOriginalParent;
		// The ball is reparented before StartThrow, and BallThrower then moves it in world space
		// from its current spot.
		ball.StartThrow(cowTeacher.ballTarget.position, new Vector3(0f, -9.8f, 0f));
		cowTeacher.GetReadyToReceiveBall();
	}
	#endregion
}
