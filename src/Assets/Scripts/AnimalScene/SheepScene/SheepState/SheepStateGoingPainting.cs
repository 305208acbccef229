/*
 * Walks the sheep to the painting with Walk looping on the model, then stops the walk, plays
 * LookAtPainting once, ends any waving and reports the state finished. Waving works as in the
 * other sheep walking states: a per-frame poll waits for the head to face the panda, then the
 * sheep freezes on its path and waves. The window stays open only while the path animation runs.
 * The wave ends after two seconds or on OnWalkWaveFinished, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class SheepStateGoingPainting : SheepAnimalState {

	bool canWave = false;
	bool waitingForWaving = false;

	protected override void Awake() {
		base.Awake();
		EnterState = TransitionToPainting;
	}

	public override void InterruptState() {
		base.InterruptState();
	}

	IEnumerator TransitionToPainting() {
		canWave = false;
		canWave = true;
		pathAnimationSequence.AddOnceAnimation("WalkToPainting", "OnWalkToPaintingFinished");
		modelAnimationSequence.AddLoopingAnimation("Walk");
		modelAnimationSequence.PlaySequence();
		yield return StartCoroutine(PlayAnimationSequence(pathAnimationSequence));
		// Closing the window here makes the poll stop looking at the panda on its next frame if a
		// wait was pending.
		canWave = false;
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddOnceAnimation("LookAtPainting", "OnLookAtPaintingFinished");
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		// Also stops the poll coroutine and resumes both the model sequence and the path speed.
		StopWaveAtPanda();
		SendStateFinishEvent();
	}

	#region Wave Methods

	public override void WaveAtPanda() {
		StartCoroutine("WaveAtPandaCoroutine");
	}

	IEnumerator WaveAtPandaCoroutine() {
		while(true) {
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
		pathAnimator.speed = 0.0f;
		modelAnimator.CrossFade("WalkWave", FadeLenght, 0, 0.0f);
		Invoke("StopWaveAtPanda", 2.0f);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
	}

	/// <summary>
	/// Whichever ends the wave first, this or the two-second Invoke, StopWaveAtPanda's CancelInvoke
	/// keeps the other from running it twice.
	/// </summary>
	void OnWalkWaveFinished() {
		StopWaveAtPanda();
	}

	public override void StopWaveAtPanda() {
		StopLookingPanda();
		modelAnimationSequence.Resume(0.05f);
		pathAnimator.speed = 1.0f;
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		CancelInvoke();
		waitingForWaving = false;
	}

	#endregion

}
