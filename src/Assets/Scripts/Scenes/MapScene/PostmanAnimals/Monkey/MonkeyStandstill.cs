/*
 * Resting state between monkey rides. Model and TempParent tween over 0.2 s back to world poses
 * recorded in Awake. "endRide" plays, then a 3 s "idle" loop, with waving allowed throughout.
 * Afterwards it randomly picks MonkeySkateEdge or MonkeySkateSlope, which must sit on the same
 * GameObject, as nextState and finishes.
 */
using UnityEngine;
using System.Collections;

public class MonkeyStandstill : MonkeyAnimalState {

	public Transform tempParent;

	private Vector3 tempParentInitialPosition;
	private Quaternion tempParentInitialRotation;
	private MonkeySkateEdge SkateEdge;
	private MonkeySkateSlope SkateSlope;

	private Vector3 initialPosition;
	private Quaternion initialRotation;

	protected override void Awake (){
		base.Awake ();
		SkateEdge = GetComponent<MonkeySkateEdge> ();
		SkateSlope = GetComponent<MonkeySkateSlope> ();

		// Recorded before any ride moves them; these are the home poses restored each time.
		initialPosition = modelAnimator.transform.position;
		initialRotation = modelAnimator.transform.rotation;

		tempParentInitialPosition = tempParent.position;
		tempParentInitialRotation = tempParent.rotation;
		EnterState = StandStill;
	}

	public override void InterruptState ()
	{
		// Unlike the skate states, the base interrupt runs before the local stops.
		base.InterruptState ();

		pathAnimationSequence.Stop();
		pathAnimator.Play ("Empty");
		modelAnimationSequence.Stop();
		modelAnimator.Play ("Empty");
		StopAllCoroutines ();
		waitingForWaving = false;
	}

	private IEnumerator StandStill(){
		canWave = true;
		LeanTween.move (modelAnimator.gameObject, initialPosition, 0.2f);
		LeanTween.rotate (modelAnimator.gameObject, initialRotation.eulerAngles, 0.2f, new Hashtable ());

		LeanTween.move (tempParent.gameObject, tempParentInitialPosition, 0.2f);
		LeanTween.rotate (tempParent.gameObject, tempParentInitialRotation.eulerAngles, 0.2f, new Hashtable ());

		modelAnimationSequence.AddOnceAnimation ("endRide", "OnEndRideFinished", 0.2f, 0);
		modelAnimationSequence.AddLoopingAnimation ("idle", 0.2f, 3);
		modelAnimationSequence.PlaySequence ();
		while (modelAnimationSequence.isRunning) {
			yield return null;
		}

		nextState = ChooseWay ();
		StopLookingPanda ();
		waitingForWaving = false;
		SendStateFinishEvent ();
	}

	private AnimalState ChooseWay(){
		AnimalState state = null;
		// A result of 1 picks the edge ride; any other value picks the slope.
		int i = Mathf2.BetterRandomInt (0, 1);
		if (i == 1) {
			state = SkateEdge;
		} else {
			state = SkateSlope;
		}
		return state;
	}
}
