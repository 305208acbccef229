/*
 * Plays scripted runs for a mouse built from a path Animator, which carries it through the scene,
 * and a model Animator for its body, each driven by its own AnimationSequence. The public Play
 * methods are coroutines the caller must start. Each one queues path and body clips and waits on
 * isRunning, and the arrival runs raise OnMouse1EatingCake or OnMouse2CameOut once the mouse
 * settles. Start records the local pose once so that Interrupt can restore it.
 */
using UnityEngine;
using System.Collections;

public class EscapingMouse : MonoBehaviour {
	public Animator modelAnimator;
	public Animator pathAnimator;
	AnimationSequence modelAnimationSequence;
	AnimationSequence pathAnimationSequence;

	public Transform myTransform;

	public delegate void EscapingMouseEvents();
	public event EscapingMouseEvents OnMouse1EatingCake;
	public event EscapingMouseEvents OnMouse2CameOut;

	bool initialized;
	Vector3 initLocalPosition;
	Quaternion initLocalRotation;

	void Start()
	{
		// The initialized guard keeps the setup and the recorded pose from being redone.
		if (!initialized) {
			InitializeAnimationSequence(modelAnimator, out modelAnimationSequence);
			InitializeAnimationSequence(pathAnimator, out pathAnimationSequence);
			initLocalPosition = myTransform.localPosition;
			initLocalRotation = myTransform.localRotation;
			initialized = true;
		}
	}

	void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence)
	{
		// Reuses an AnimationSequence already on the Animator's object, or adds one if there is
		// none.
		anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
		if (anAnimationSequence == null) {
			anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
		}
		anAnimationSequence.Initialize (anAnimator, 0);
	}

	#region MouseRun
	public IEnumerator PlayMouse1RunTable()
	{
		modelAnimator.CrossFade("run", 0.2f);
		// The body cross-fades into run directly while the path sequence moves the mouse; only the
		// path is queued here.
		pathAnimationSequence.AddOnceAnimation("Mouse1RunTable", "OnMouse1RunTableFinished", 0.2f, 0);
		pathAnimationSequence.PlaySequence();
		while (pathAnimationSequence.isRunning) {
			yield return null;
		}
		// Called directly once the path finishes, so the on-table clips always follow the run.
		OnMouse1RunTableFinished();
	}

	public IEnumerator PlayMouse2ComeOut()
	{
		modelAnimator.CrossFade("run", 0.2f);
		pathAnimationSequence.AddOnceAnimation("Mouse2ComeOut", "OnMouse2ComeOutFinished", 0.2f, 0);
		pathAnimationSequence.PlaySequence();
		while (pathAnimationSequence.isRunning) {
			yield return null;
		}
		
		// Settles the same way as on the table: runToIdle, then an idle loop, with the mouse sound
		// started alongside. The event fires only after this sequence stops running.
		modelAnimationSequence.AddOnceAnimation("runToIdle", "OnRunToIdleFinished", 0.01f, 0);
		modelAnimationSequence.AddLoopingAnimation("idle", 0.1f, 2f);
		modelAnimationSequence.PlaySequence();
		PlayMouseSound();
		while (modelAnimationSequence.isRunning) {
			yield return null;		
		}
		if (OnMouse2CameOut != null) {
			OnMouse2CameOut();
		}
	}
	#endregion

	#region Mouse1Table
	void OnMouse1RunTableFinished()
	{
		StartCoroutine(PlayMouse1OnTableAnimationSequence());
	}

	IEnumerator PlayMouse1OnTableAnimationSequence()
	{
		modelAnimationSequence.AddOnceAnimation("runToIdle", "OnRunToIdleFinished", 0.01f, 0f);
		modelAnimationSequence.AddLoopingAnimation("idle", 0.1f, 2f);
		modelAnimationSequence.PlaySequence();
		PlayMouseSound();
		while (modelAnimationSequence.isRunning) {
			yield return null;
		}
		if (OnMouse1EatingCake != null) {
			OnMouse1EatingCake();
		}
	}
	#endregion

	#region Escape
	public IEnumerator PlayMouse1Escape()
	{
		// The look clip plays alone first, and the path starts only after it ends, so the mouse
		// stands still while looking.
		modelAnimationSequence.AddOnceAnimation("astonishedLookLeft", "OnAstonishedLookLeftFinished", 0.2f, 0);
		modelAnimationSequence.PlaySequence();
		StopMouseSound();
		while (modelAnimationSequence.isRunning) {
			yield return null;
		}
		
		pathAnimationSequence.AddOnceAnimation("Mouse1Escape", "OnMouse1EscapeFinished", 0.2f, 0);
		modelAnimationSequence.AddOnceAnimation("idleToRun", "OnIdleToRunFinished", 0.05f, 0);
		modelAnimationSequence.AddOnceAnimation("jumpOffTheTable", "OnJumpOffTableFinished", 0.05f, 0);
		modelAnimationSequence.AddLoopingAnimation("run", 0.1f, 20f);
		// Path and body start together, but only the path is waited on. OnMouse1EscapeFinished
		// then stops both, cutting the run loop wherever it is.
		pathAnimationSequence.PlaySequence();
		modelAnimationSequence.PlaySequence();
		while (pathAnimationSequence.isRunning) {
			yield return null;
		}
		OnMouse1EscapeFinished();
	}

	public IEnumerator PlayMouse2Escape()
	{
		modelAnimationSequence.AddOnceAnimation("astonishedLookRight", "OnAstonishedLookRightFinished", 0.2f, 0);
		modelAnimationSequence.PlaySequence();
		while (modelAnimationSequence.isRunning) {
			yield return null;
		}

		pathAnimationSequence.AddOnceAnimation("Mouse2Escape", "OnMouse2EscapeFinished", 0.2f, 0);
		modelAnimationSequence.AddOnceAnimation("idleToRun", "OnIdleToRunFinished", 0.05f, 0);
		// The mouse-2 body skips jumpOffTheTable and goes straight into the run loop.
		modelAnimationSequence.AddLoopingAnimation("run", 0.1f, 5f);
		pathAnimationSequence.PlaySequence();
		modelAnimationSequence.PlaySequence();
		// Here the sound stops after the run starts, whereas the mouse-1 escape stops it as the
		// look begins.
		StopMouseSound();
		while (pathAnimationSequence.isRunning) {
			yield return null;
		}
		// Uses the same routine as mouse 1 to stop both sequences once the path is done.
		OnMouse1EscapeFinished();
	}
	#endregion
	
	#region Sound
	void PlayMouseSound()
	{
		SoundManager.Play("mouse", "CatInMapSounds", 1f, true, 0, 1f);
	}
	
	void StopMouseSound()
	{
		SoundManager.Stop("mouse", "CatInMapSounds", 0f);
	}
	#endregion

	void OnAstonishedLookLeftFinished()
	{
	}

	void MouseJumpOff()
	{
		modelAnimator.Play("jumpOffTheTable");
	}

	void MouseRun()
	{
		modelAnimator.Play("run");
	}

	void OnMouseRunToIdle()
	{
		modelAnimator.CrossFade("runToIdle", 0.1f);
	}

	void OnMouse1EscapeFinished()
	{
		pathAnimationSequence.Stop();
		modelAnimationSequence.Stop();
	}

	public void Interrupt()
	{
		// Both sequences are stopped and both animators sent to EmptyState, so no clip moves the
		// mouse off the restored pose.
		pathAnimationSequence.Stop();
		modelAnimationSequence.Stop();
		myTransform.localPosition = initLocalPosition;
		myTransform.localRotation = initLocalRotation;
		modelAnimator.Play("EmptyState");
		pathAnimator.Play("EmptyState");
	}

	public void PauseAnimations()
	{
		// Speed 0 freezes the mouse partway along its path, and PlayAnimations restores speed 1.
		pathAnimator.speed = 0;
		modelAnimator.speed = 0;
	}

	public void PlayAnimations()
	{
		pathAnimator.speed = 1;
		modelAnimator.speed = 1;
	}
}
