/*
 * Runs a three-phase hippo hammering routine, awaiting each phase through PlayAnimationSequence:
 * take the hammer, loop "hammer" for a random 10–15 s, then put it back. canWave is true only in
 * the looping phase. Waving pauses both sequences and the path animator, then cross-fades to
 * "idlewave". Two seconds later StopWaving resumes everything and cross-fades back to "hammer".
 */
using UnityEngine;
using System.Collections;

public class HippoStateHammering : HippoAnimalState {
	public HippoHammer hammer;
	public Transform hippoHammerPoint;

	private void Awake(){
		base.Awake ();
		EnterState = Hammer;
	}

	public override void InterruptState ()
	{
		base.InterruptState ();
		// Detaching on interrupt keeps the hammer from staying on the hand point.
		PutBackHammer ();
	}

	private IEnumerator Hammer(){
		canWave = false;
		hippoModelAnimationSequence.AddOnceAnimation ("takehammer" , "OnTakeHammerFinished", 0.05f, 0);
		yield return StartCoroutine (PlayAnimationSequence (hippoModelAnimationSequence));

		canWave = true;
		// For example, 12.4 s of looping before the put-back phase.
		float randomDuration = Random.Range (10f, 15f);
		hippoModelAnimationSequence.AddLoopingAnimation ("hammer", 0.1f, randomDuration);
		yield return StartCoroutine (PlayAnimationSequence (hippoModelAnimationSequence));

		canWave = false;
		hippoModelAnimationSequence.AddOnceAnimation ("hammer_put", "OnPutHammerFinished", 0.05f, 0);
		yield return StartCoroutine (PlayAnimationSequence (hippoModelAnimationSequence));

		StopWaveAtPanda ();
		hasWaved = false;
		SendStateFinishEvent ();
	}

	private void TakeHammer(){
		hammer.AttachTo (hippoHammerPoint);
	}

	private void PutBackHammer(){
		hammer.Detach ();
	}

	private void PlayHammerSound(){
		SoundManager.Play ("hit_nail", "HippoInMapSounds", -1f, false, 0f, 1f);
	}


	protected override void PlayWavingAnimation(){
		base.PlayWavingAnimation ();
		hippoPathAnimator.speed = 0;
		hippoPathAnimationSequence.Pause ();
		hippoModelAnimationSequence.Pause ();
		hippoModelAnimator.CrossFade ("idlewave" , 0.05f);

		Invoke ("StopWaving", 2);
	}

	private void StopWaving(){
		// Clears any pending scheduled call, so a direct call cannot be followed by a second one.
		CancelInvoke ("StopWaving");
		StopWaveAtPanda ();
		hippoPathAnimationSequence.Resume (0.05f);
		hippoModelAnimationSequence.Resume (0.05f);
		hippoPathAnimator.speed = 1;
		hippoModelAnimator.CrossFade ("hammer" , 0.05f);
	}
}
