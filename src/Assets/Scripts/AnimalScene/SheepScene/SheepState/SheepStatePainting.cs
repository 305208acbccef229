/*
 * Runs the sheep's painting routine. It picks up the brush while rotating to the canvas, then
 * repeats rounds of a random idle loop, a random break animation and GetPaint until 30 real
 * seconds have passed. It ends with one last idle, then puts the brush back while rotating to the
 * bucket. OnBrushPickedUp toggles the brush between the hand and its recorded original parent and
 * pose. Waving is allowed only during the painting rounds. It pauses both animation sequences and
 * has no timer, so it ends only through OnPaintWaveFinished or StopWaveAtPanda.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SheepStatePainting : SheepAnimalState {

	bool canWave = false;
	bool waitingForWaving = false;
	public Transform brush;
	public Transform sheepHand;
	Transform brushOriginalParent;
	Vector3 originalBrushPosition;
	Quaternion originalBrushOrientation;
	/// <summary>
	/// Pool of 0/1 choices shared by both random pickers.
	/// </summary>
	RandomList<int> randomPool;
	bool brushAttached = false;

	/// <summary>
	/// Six 0 entries and six 1 entries, so the pool holds as many of one choice as of the other.
	/// </summary>
	public SheepStatePainting() {
		List<int> paintRandomPoolList = new List<int>();
		paintRandomPoolList.Add(0);
		paintRandomPoolList.Add(1);
		paintRandomPoolList.Add(0);
		paintRandomPoolList.Add(1);
		paintRandomPoolList.Add(0);
		paintRandomPoolList.Add(1);
		paintRandomPoolList.Add(0);
		paintRandomPoolList.Add(1);
		paintRandomPoolList.Add(0);
		paintRandomPoolList.Add(1);
		paintRandomPoolList.Add(0);
		paintRandomPoolList.Add(1);
		randomPool = new RandomList<int>(paintRandomPoolList);
	}
		
	protected override void Awake() {
		base.Awake();
		EnterState = PlayPainting;
		// Must run before DetachPencilFromHand, which tweens the brush back to exactly this
		// recorded parent and pose.
		RecordBrushOriginalPosition();
		DetachPencilFromHand();
	}

	public override void InterruptState() {
		// Snaps the brush home without a tween and clears brushAttached, so the next
		// OnBrushPickedUp attaches rather than detaches.
		ResetBrushOriginalPositionWithoutAnimation();
		brushAttached = false;
		base.InterruptState();
	}

	IEnumerator PlayPainting() {
		canWave = false;
		modelAnimationSequence.AddOnceAnimation("PickUpBrush", "OnPickUpBrushFinished", 0.1f, 0.0f);
		pathAnimationSequence.AddOnceAnimation("RotateToPaint", "OnRotateToPaintDone", 0.1f, 0.0f);
		modelAnimationSequence.AddOnceAnimation("GetPaint", "OnGetPaintFinished");
		// The path sequence plays alongside, but only the model sequence is awaited.
		pathAnimationSequence.PlaySequence();
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		canWave = true;
		float timeElaspsed = 0.0f;
		// realtimeSinceStartup ignores Time.timeScale, so the 30-second limit is counted in real
		// time.
		float startTime = Time.realtimeSinceStartup;
		// Checked only after a whole round, so a round that starts at 28 s still runs to its end
		// and the routine can pass 30 s.
		while(timeElaspsed < 30.0f) {
			modelAnimationSequence.AddLoopingAnimation(GetRandomPaintIdleAnimation(), FadeLenght, Random.Range(3f, 6f));
			string breakPaintingAnimation = GetRandomBreakPaintingAnimation();
			// The callback name is built from the clip name, for example LookAtPainting gives
			// OnLookAtPaintingFinished.
			modelAnimationSequence.AddOnceAnimation(breakPaintingAnimation, "On" + breakPaintingAnimation + "Finished");
			modelAnimationSequence.AddOnceAnimation("GetPaint", "OnGetPaintFinished");
			yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
			timeElaspsed = Time.realtimeSinceStartup - startTime;
		}
		modelAnimationSequence.AddLoopingAnimation(GetRandomPaintIdleAnimation(), FadeLenght, Random.Range(3f, 6f));
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		canWave = false;
		// With the brush in hand, brushAttached is true, so the next OnBrushPickedUp call detaches
		// it.
		modelAnimationSequence.AddOnceAnimation("PickUpBrush", "OnPickUpBrushFinished");
		pathAnimationSequence.AddOnceAnimation("RotateToBucket", "OnRotateToBucketDone");
		pathAnimationSequence.PlaySequence();
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		StopWaveAtPanda();
		SendStateFinishEvent();
	}

	/// <summary>
	/// Toggles on each call: the first call attaches the brush and the second returns it to its
	/// original parent.
	/// </summary>
	void OnBrushPickedUp() {
		if(!brushAttached) {
			AttachPencilToHand();
			brushAttached = true;
		} else {
			DetachPencilFromHand();
			brushAttached = false;
		}
	}

	void OnMeasurePainting() {
		// Zero fade time makes the path animator jump straight to RotateToRiver.
		pathAnimator.CrossFade("RotateToRiver", 0.0f, 0, 0.0f);
	}

	#region Random Methods

	string GetRandomPaintIdleAnimation() {
		// 0 gives PaintIdle1, and any other value gives PaintIdle2.
		int randomAction = randomPool.GetAny();
		if(randomAction == 0)
			return "PaintIdle1";
		return "PaintIdle2";
	}

	string GetRandomBreakPaintingAnimation() {
		int randomAction = randomPool.GetAny();
		if(randomAction == 0)
			return "LookAtPainting";
		return "MeasurePainting";
	}

	#endregion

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
		// Both sequences stay paused until StopWaveAtPanda resumes them.
		pathAnimationSequence.Pause();
		modelAnimator.CrossFade("PaintWave", FadeLenght, 0, 0.0f);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
	}

	void OnPaintWaveFinished() {
		StopWaveAtPanda();
	}

	public override void StopWaveAtPanda() {
		StopLookingPanda();
		modelAnimationSequence.Resume(0.05f);
		pathAnimationSequence.Resume(0.05f);
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		waitingForWaving = false;
	}

	#endregion

	#region Pencil

	void AttachPencilToHand() {
		brush.parent = sheepHand;
		// Re-parenting first makes the tween targets local to the hand, so the brush moves to a
		// fixed offset from the hand with zero local rotation.
		LeanTween.moveLocal(brush.gameObject, new Vector3(0,0.4326f, 0), 0.5f);
		LeanTween.rotateLocal(brush.gameObject, Vector3.zero, 0.5f, new Hashtable());
	}

	void DetachPencilFromHand() {
		ResetBrushOriginalPosition();
	}

	void RecordBrushOriginalPosition() {
		brushOriginalParent = brush.parent;
		originalBrushPosition = brush.position;
		originalBrushOrientation = brush.rotation;
	}

	void ResetBrushOriginalPosition() {
		// The parent is restored first, while the tweens target the recorded world position and
		// rotation.
		brush.parent = brushOriginalParent;
		LeanTween.move(brush.gameObject, originalBrushPosition, 0.5f);
		LeanTween.rotate(brush.gameObject, originalBrushOrientation.eulerAngles, 0.5f, new Hashtable());
	}

	void ResetBrushOriginalPositionWithoutAnimation() {
		brush.parent = brushOriginalParent;
		brush.position = originalBrushPosition;
		brush.rotation = originalBrushOrientation;
	}

	#endregion

}
