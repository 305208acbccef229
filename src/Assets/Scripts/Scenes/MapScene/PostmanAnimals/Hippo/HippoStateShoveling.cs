/*
 * Hippo shoveling routine in three phases, each awaited by polling isRunning: take the shovel,
 * loop "shovelSand" for a random 10–15 s, then put the shovel back. During the middle phase the
 * cement blender body spins with a looping sound. The spin is cancelled at the end or on
 * interrupt. canWave is true only in that middle phase. Waving pauses and resumes the sequences
 * like the hammering state, then returns to "shovelSand".
 */
using UnityEngine;
using System.Collections;

public class HippoStateShoveling : HippoAnimalState {

	public HippoShovel hippoShovel;
	public Transform hippoHand;
	public GameObject cementBlenderBody;

	private void Awake(){
		base.Awake ();
		EnterState = Shoveling;
	}

	public override void InterruptState ()
	{
		base.InterruptState ();
		// Reset rather than Detach, so an interrupted run puts the shovel back in its initial
		// state.
		ResetShovel ();
		// Stops both the spin tween and its looping sound.
		StopRotateBlender ();
	}

	private IEnumerator Shoveling(){
		canWave = false;
		hippoModelAnimationSequence.AddOnceAnimation ("takeShovel" , "OnTakeShovelFinished", 0.2f, 0);
		// Unlike the hammering state, this starts the sequence directly and polls isRunning each
		// frame.
		hippoModelAnimationSequence.PlaySequence ();

		while (hippoModelAnimationSequence.isRunning) {
			yield return null;
		}

		canWave = true;
		float randomDuration = Random.Range (10f, 15f);
		hippoModelAnimationSequence.AddLoopingAnimation ("shovelSand" , 0.2f, randomDuration);
		hippoModelAnimationSequence.PlaySequence ();
		// The blender starts only after the looping sequence is running, so it spins just during
		// shoveling.
		RotateBlender ();
		while (hippoModelAnimationSequence.isRunning) {
			yield return null;
		}

		canWave = false;
		hippoModelAnimationSequence.AddOnceAnimation ("putShovel" , "OnPutShovelFinished", 0.2f, 0);
		hippoModelAnimationSequence.PlaySequence ();
		while (hippoModelAnimationSequence.isRunning) {
			yield return null;
		}

		StopRotateBlender ();
		StopWaveAtPanda ();
		hasWaved = false;
		SendStateFinishEvent ();
	}

	private void RotateBlender(){
		// 10 × 360 = 3600° on z over 30 s gives one turn every 3 s. With 10–15 s of shoveling, the
		// tween is normally cancelled part-way.
		float numOfRotations = 10;
		LeanTween.rotate (cementBlenderBody, new Vector3(0, 0 , numOfRotations * 360f), 30);
		PlayCementRotatingSound ();
	}

	private void StopRotateBlender(){
		LeanTween.cancel (cementBlenderBody);
		StopCementRotatingSound ();
	}

	private void TakeShovel(){
		hippoShovel.AttachTo (hippoHand);
	}

	private void PutShovelBack(){
		// Sand is released before detaching, so the shovel never goes back still loaded.
		ReleaseSand ();
		hippoShovel.Detach ();
	}

	private void ResetShovel(){
		ReleaseSand ();
		hippoShovel.Reset ();
	}

	private void TakeSand(){
		hippoShovel.TakeSand ();
	}

	private void ReleaseSand(){
		hippoShovel.ReleaseSand ();
	}

	private void PlayCementRotatingSound(){
		SoundManager.PlayWithInspectorVolume ("cement_rotating", "HippoInMapSounds", true, 0f, 1f);
	}

	private void StopCementRotatingSound(){
		// A fade time of 0 stops the sound at once.
		SoundManager.Stop ("cement_rotating", "HippoInMapSounds", 0f);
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
		CancelInvoke ("StopWaving");
		StopWaveAtPanda ();
		hippoPathAnimationSequence.Resume (0.05f);
		hippoModelAnimationSequence.Resume (0.05f);
		hippoPathAnimator.speed = 1;
		// Returns to the shoveling clip that the waving cross-fade replaced.
		hippoModelAnimator.CrossFade ("shovelSand" , 0.05f);
	}
}
