/*
 * Walks the sheep to the sandwich as one state: on entry it queues the path animation, cross-fades
 * the model to Walk, waits for the path sequence and then reports the state finished. A wave
 * request starts a per-frame poll that opens a wait for the head to face the panda while canWave
 * is true. When the head faces the panda, the sheep freezes on its path, waves, and resumes two
 * seconds later. OnReadyToSeat closes the waving window before sitting down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SheepStateGoingEating : SheepAnimalState {

	bool canWave = false;
	bool waitingForWaving = false;

	protected override void Awake() {
		base.Awake();
		EnterState = TransitionToEatSandwish;
	}

	public override void InterruptState() {
		base.InterruptState();
	}

	IEnumerator TransitionToEatSandwish() {
		canWave = true;
		pathAnimationSequence.AddOnceAnimation("WalkToSandwish", "OnWalkToSandwishFinished");
		modelAnimator.CrossFade("Walk", FadeLenght);
		yield return StartCoroutine(PlayAnimationSequence(pathAnimationSequence));
		SendStateFinishEvent();
	}

	void OnReadyToSeat() {
		canWave = false;
		modelAnimator.CrossFade("SitDown", FadeLenght);
	}

	#region Wave

	public override void WaveAtPanda() {
		StartCoroutine("WaveAtPandaCoroutine");
	}

	IEnumerator WaveAtPandaCoroutine() {
		while(true) {
			// waitingForWaving keeps the poll from starting a second wait while one is already
			// running.
			if(canWave && !waitingForWaving) {
				waitingForWaving = true;
				StartLookingPanda();
				StartCoroutine("WaitingForWavingCoroutine");
			} else if(!canWave && waitingForWaving) {
				waitingForWaving = false;
				StopLookingPanda();
				StopCoroutine("WaitingForWavingCoroutine");
			}
			yield return null;
		}
	}

	IEnumerator WaitingForWavingCoroutine() {
		while(!lookObjectHead.isWatchingTarget)
			yield return null;
		Wave();
	}

	void Wave() {
		lookObjectBody.MaintainOrientation();
		modelAnimationSequence.Pause();
		// Speed zero freezes the path movement so the sheep stays in place while waving.
		pathAnimator.speed = 0.0f;
		modelAnimator.CrossFade("WalkWave", FadeLenght, 0, 0.0f);
		Invoke("StopWaveAtPanda", 2.0f);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
	}

	public override void StopWaveAtPanda() {
		StopLookingPanda();
		modelAnimationSequence.Resume(0.05f);
		pathAnimator.speed = 1.0f;
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		// Cancels the pending timed StopWaveAtPanda, so it cannot fire again after an early stop.
		CancelInvoke();
		waitingForWaving = false;
	}

	#endregion

}
