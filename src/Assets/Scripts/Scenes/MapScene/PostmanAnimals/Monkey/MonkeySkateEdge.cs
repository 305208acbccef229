/*
 * Monkey state that rides along a rail. It plays "startRide", then reparents the model under
 * TempParent attached to pathPoint, so the "skaterail" path animation carries it while the model
 * loops "rideGroundIdle". The state finishes when the path sequence ends, with the model back
 * under this transform. OnJumpOnRail and OnJumpDownRail switch the model to rail-slide and landing
 * clips and toggle spark emission. Interrupt stops both sequences, plays "Empty", and stops
 * coroutines, sounds and sparks. It also reparents the model back.
 */
using UnityEngine;
using System.Collections;

public class MonkeySkateEdge : MonkeyAnimalState {

	private Transform monkeyModel;
	[SerializeField]
	private Transform pathPoint;
	private Transform tempParent;
	public ParticleSystem[] sparks;

	private Transform animPoint;

	protected override void Awake ()
	{
		base.Awake ();
		// Needs children named exactly "MonkeyModel" and "TempParent".
		monkeyModel = transform.FindChild ("MonkeyModel");
		tempParent = transform.FindChild ("TempParent");
		DisableParticles ();

		EnterState = StartSkating;
	}

	public override void InterruptState ()
	{
		pathAnimationSequence.Stop ();
		// Plays "Empty" so the animator drops the interrupted clip instead of holding its last
		// pose.
		pathAnimator.Play("Empty");
		modelAnimationSequence.Stop ();
		modelAnimator.Play ("Empty");
		StopAllCoroutines ();

		StopPlayingSounds ();
		DisableParticles ();

		waitingForWaving = false;
		// Re-parenting here prevents an interrupted ride from leaving the model attached to the
		// moving path point.
		monkeyModel.parent = transform;
		base.InterruptState ();
	}

	private IEnumerator StartSkating(){
		canWave = false;
		modelAnimationSequence.Stop ();
		modelAnimationSequence.AddOnceAnimation ("startRide", "OnStartFinished", 0, 0);
		modelAnimationSequence.PlaySequence ();

		while (modelAnimationSequence.isRunning) {
			yield return null;
		}

		// Order matters: the model goes under the holder, and the holder under the animated path
		// point.
		monkeyModel.parent = tempParent;
		tempParent.parent = pathPoint;
		canWave = true;
		pathAnimationSequence.AddOnceAnimation ("skaterail", "OnskaterailFinished", 0, 0);
		pathAnimationSequence.PlaySequence ();
		// 8 s of ground idle while the path animation runs. The jump coroutines replace it on the
		// rail.
		modelAnimationSequence.AddLoopingAnimation ("rideGroundIdle", 0.2f, 8);
		modelAnimationSequence.PlaySequence ();
		while (pathAnimationSequence.isRunning) {
			yield return null;
		}

		monkeyModel.parent = transform;
		StopLookingPanda ();
		waitingForWaving = false;
		SendStateFinishEvent ();
	}

	private IEnumerator OnJumpOnRail(){
		// Sparks start 0.3 s into the jump animation rather than at take-off.
		Invoke ("ParticlesEnableDelay", 0.3f);
		modelAnimationSequence.AddOnceAnimation ("jumpOnRail", "OnJumpOnFinished", 0, 0);
		modelAnimationSequence.PlaySequence ();
		while (modelAnimationSequence.isRunning) {
			yield return null;
		}

		OnJumpOnDone ();
		yield return null;
	}

	public void ParticlesEnableDelay(){
		EnableParticles ();
	}

	private void OnJumpOnDone(){
		SoundManager.PlayWithInspectorVolume("monkeyVoiceGrinding", "MonkeyInMapSounds", false, 0f, 1f);
		// Slides for 3 s after landing on the rail, with the grinding voice.
		modelAnimationSequence.AddLoopingAnimation ("slideRailIdle", 0.2f, 3);
		modelAnimationSequence.PlaySequence ();
	}

	private IEnumerator OnJumpDownRail(){
		// Sparks stop as soon as the jump off begins.
		DisableParticles ();
		modelAnimationSequence.AddOnceAnimation ("jumpOffRail", "OnJumpDownFinished", 0, 0);
		modelAnimationSequence.PlaySequence ();
		while (modelAnimationSequence.isRunning) {
			yield return null;
		}

		OnLandGround ();
	}

	private void OnLandGround() {
		modelAnimationSequence.AddLoopingAnimation("rideGroundIdle", 0.2f, 2);
		modelAnimationSequence.PlaySequence();
	}

	public void EnableParticles(){
		for (int i = 0; i < sparks.Length; i++) {
			// Stops or starts emission only, so already emitted particles finish naturally.
			sparks [i].enableEmission = true;
		}
	}

	public void DisableParticles(){
		for (int i = 0; i < sparks.Length; i++) {
			sparks [i].enableEmission = false;
		}
	}

	public override void PauseAnimations ()
	{
		// Sounds are stopped before the base pause. The base pause cannot stop them, because it
		// only pauses audioSource.
		StopPlayingSounds ();
		base.PauseAnimations ();
	}

	public void StopPlayingSounds(){
		SoundManager.Stop ("monkeyVoiceGrinding", "MonkeyInMapSounds", 0f);
		SoundManager.Stop ("skateonground", "MonkeyInMapSounds", 0f);
		SoundManager.Stop ("skateontrail", "MonkeyInMapSounds", 0f);
		SoundManager.Stop ("skatelanding", "MonkeyInMapSounds", 0f);
		SoundManager.Stop ("jumpontotrail", "MonkeyInMapSounds", 0f);
	}
}
