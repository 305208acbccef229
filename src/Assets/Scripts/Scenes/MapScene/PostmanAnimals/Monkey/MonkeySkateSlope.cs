/*
 * Monkey skate run over three path segments, "skateslope1" to "skateslope3", with the model
 * carried by TempParent on pathPoint. After "startRide", the first segment runs with a ground-idle
 * loop. The second segment enables waving, plays a random trick with a random voice line, and
 * waits on the trick animation, not the path. The third segment finishes the run. At the end, both
 * the holder and the model are reparented back to this transform.
 */
using UnityEngine;
using System.Collections;

public class MonkeySkateSlope : MonkeyAnimalState {

	private Transform tempMonkeyHolder;
	public Transform pathPoint;
	private Transform animPoint;
	private Transform monkeyModel;

	private string soundTrickName;
	/// <summary>
	/// Overwritten by ChooseTrickType before use. The completion callback name is built from it,
	/// for example "Ontrick2Finished".
	/// </summary>
	private string trickAnimName = "skateslope1";

	protected override void Awake ()
	{
		base.Awake ();
		tempMonkeyHolder = transform.FindChild ("TempParent");
		monkeyModel = transform.FindChild ("MonkeyModel");
		EnterState = StartSkating;
	}

	public override void InterruptState ()
	{
		pathAnimationSequence.Stop();
		pathAnimator.Play ("Empty");
		modelAnimationSequence.Stop();
		modelAnimator.Play ("Empty");
		StopPlayingSounds ();
		StopAllCoroutines ();
		waitingForWaving = false;
		// The holder is detached before the model, so both end up directly under this transform.
		tempMonkeyHolder.parent = transform;
		monkeyModel.parent = transform;
		base.InterruptState ();
	}

	private IEnumerator StartSkating(){
		canWave = false;
		modelAnimationSequence.AddOnceAnimation ("startRide", "OnStartFinished", 0, 0);
		modelAnimationSequence.PlaySequence ();

		while (modelAnimationSequence.isRunning) {
			yield return null;
		}

		monkeyModel.parent = tempMonkeyHolder;
		tempMonkeyHolder.parent = pathPoint;
		pathAnimationSequence.AddOnceAnimation ("skateslope1", "Onskateslope1Finished", 0, 0);
		pathAnimationSequence.PlaySequence ();
		modelAnimationSequence.AddLoopingAnimation ("rideGroundIdle", 0.2f, 8);
		modelAnimationSequence.PlaySequence ();
		while (pathAnimationSequence.isRunning) {
			yield return null;
		}

		// Waving is allowed only from the second segment onward.
		canWave = true;
		pathAnimationSequence.AddOnceAnimation ("skateslope2", "Onskateslope2Finished", 0, 0);
		pathAnimationSequence.PlaySequence ();
		ChooseTrickType ();
		// The name is formed by appending the random int, so 2 gives "monkeyVoiceTrick02".
		soundTrickName = "monkeyVoiceTrick0" + Mathf2.BetterRandomInt(1, 4);
		SoundManager.PlayWithInspectorVolume (soundTrickName, "MonkeyInMapSounds", false, 0f, 1f);
		modelAnimationSequence.AddOnceAnimation (trickAnimName, "On" + trickAnimName + "Finished", 0, 0);
		modelAnimationSequence.PlaySequence ();
		// This segment ends when the trick animation ends, even if "skateslope2" is still playing.
		while (modelAnimationSequence.isRunning) {
			yield return null;
		}

		tempMonkeyHolder.parent = pathPoint;
		pathAnimationSequence.AddOnceAnimation ("skateslope3", "Onskateslope3Finished",0 , 0);
		pathAnimationSequence.PlaySequence ();
		while (pathAnimationSequence.isRunning) {
			yield return null;
		}

		tempMonkeyHolder.parent = transform;
		monkeyModel.parent = transform;
		StopLookingPanda ();
		waitingForWaving = false;
		SendStateFinishEvent ();
	}

	private void ChooseTrickType(){
		// Int Random.Range excludes the upper bound, so 0, 1 or 2 selects trick1, trick2 or
		// trick3.
		int randomNum = Random.Range (0, 3);
		if (randomNum == 0) {
			trickAnimName = "trick1";
		} else if (randomNum == 1) {
			trickAnimName = "trick2";
		} else {
			trickAnimName = "trick3";
		}
	}

	public override void PauseAnimations ()
	{
		StopPlayingSounds ();
		base.PauseAnimations ();
	}

	public void StopPlayingSounds(){
		// Null until the first trick is chosen, so there is nothing to stop yet.
		if(soundTrickName != null){
			SoundManager.Stop (soundTrickName, "MonkeyInMapSounds", 0f);
		}

		SoundManager.Stop ("skateonground", "MonkeyInMapSounds", 0f);
		SoundManager.Stop ("skateontrail", "MonkeyInMapSounds", 0f);
		SoundManager.Stop ("skatelanding", "MonkeyInMapSounds", 0f);
		SoundManager.Stop ("jumpontotrail", "MonkeyInMapSounds", 0f);
	}
}
