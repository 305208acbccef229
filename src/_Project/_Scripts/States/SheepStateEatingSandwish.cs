/*
 * Sheep state that picks up a sandwich and eats it for a random 3 to 6 seconds. It then sits,
 * relaxes, puts on sunglasses, idles for 6 to 12 seconds and takes them off, all queued on the
 * model AnimationSequence. Animation event handlers reparent the sandwich to the hand and the
 * glasses to the head and show or hide the glasses, using positions recorded in Awake to put both
 * back. Waving is allowed only while eating: a per-frame coroutine starts looking at the panda
 * when canWave turns on and, once the head watches it, pauses the sequences for a sit wave.
 */
using UnityEngine;
using System.Collections;

public class SheepStateEatingSandwish : SheepAnimalState 
{

	/// <summary>
	/// True only during the eating loop; the wave coroutine polls it each frame.
	/// </summary>
	private bool canWave = false;
	
	/// <summary>
	/// True while looking at the panda and waiting for the head to face it.
	/// </summary>
	private bool waitingForWaving = false;

	public Transform sheepHand = null;
	public Transform sandwich = null;

    private Transform originalSandwichParent;
    private Vector3 originalSandwichPosition;
    private Quaternion originalSandwichOrientation;

	public Transform sunglasses = null;

    private Animator sunGlassesAnimator;

    private RendererHider sunglassesRendererHider;
	
	private Transform originalSunglassesParent;
    private Vector3 originalSunglassesPosition;
    private Quaternion originalSunglassesOrientation;

	public Transform sheepHead = null;

	protected override void Awake()
	{

		base.Awake();

		EnterState = EatingSandwish;

        RecordSandwichOriginalPosition();

        sunglassesRendererHider = sunglasses.GetComponent<RendererHider>();
        // The glasses start hidden and appear only when OnWearingGlasses runs.
        sunglassesRendererHider.HideRenderers();
        sunGlassesAnimator = sunglasses.GetComponentInChildren<Animator>();
        RecordSunglassesOriginalPosition();
	}

    public override void InterruptState()
    {
        sunglassesRendererHider.HideRenderers();
        ResetSunglassesOriginalPosition();
        // Interruption snaps the sandwich back at once instead of tweening it.
        ResetSandwichOriginalPositionDirectly();
        base.InterruptState();
    }
	
	IEnumerator EatingSandwish()
	{
		canWave = false;

        modelAnimationSequence.AddOnceAnimation("PickUpSandwich", "OnPickUpSandwichFinished", 0.2f);
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));

		canWave = true;

		float randomDuration = Random.Range(3.0f, 6.0f);
        modelAnimationSequence.AddLoopingAnimation("EatSandwich", 0.2f, randomDuration);

		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));

		canWave = false;

		modelAnimationSequence.AddOnceAnimation("EatToSitIdle", "OnEatToSitIdleFinished", 0.2f);
		modelAnimationSequence.AddOnceAnimation("Relax", "OnRelaxFinished");
		modelAnimationSequence.AddOnceAnimation("WearingGlasses", "OnWearingGlassesFinished");

		randomDuration = Random.Range(6.0f, 12.0f);
		modelAnimationSequence.AddLoopingAnimation("SitIdle", 0.2f, randomDuration);
		
		modelAnimationSequence.AddOnceAnimation("TakeOffGlasses", "OnTakeOffGlassesFinished", 0.2f);
        
        // The path animator moves to the eating position while the sequence runs; this move is not
        // awaited.
        pathAnimator.CrossFade("SetEatingPosition", 0.2f);

		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));

		// Ends any wave or look still active before finishing the state.
		StopWaveAtPanda();

		SendStateFinishEvent();
	}

    #region animation events
	
	private void OnSandwichPickedUp()
	{
		sandwich.parent = sheepHand;
		
		LeanTween.moveLocal(sandwich.gameObject, Vector3.zero, 0.5f);
        // Zero local position and rotation over 0.5 seconds settle the sandwich into the hand.
        LeanTween.rotateLocal(sandwich.gameObject, Vector3.zero, 0.5f, new System.Collections.Hashtable());
	}
	
	private void OnSandwichPutBack()
	{
        ResetSandwichOriginalPosition();
	}

	private void OnWearingGlasses()
	{
        sunglassesRendererHider.ShowRenderers();

        sunGlassesAnimator.CrossFade("wearing sunglass", 0);
	}
	
	private void OnGlassesOnFace()
	{
		sunglasses.parent = sheepHead;
	}

	private void OnTakingOffSunglasses()
	{
        sunGlassesAnimator.CrossFade("Take off sunglass", 0);
	}
	
	private void OnGlassesOff()
	{
        sunglassesRendererHider.HideRenderers();
        ResetSunglassesOriginalPosition();
	}	

    #endregion
	
    public override void WaveAtPanda()
    {
        // Started by name so that StopWaveAtPanda can stop it by name.
        StartCoroutine("WaveAtPandaCoroutine");
	}

    IEnumerator WaveAtPandaCoroutine()
    {
        while (true)
        {
            // Edge-triggered: the look and the waiting coroutine start once when canWave turns on
            // and stop once when it turns off, with waitingForWaving tracking which side it is on.
            if (canWave && !waitingForWaving)
            {
                waitingForWaving = true;
                StartLookingPanda();
                StartCoroutine("WaitingForWavingCoroutine");
            }
            else if (!canWave && waitingForWaving)
            {
                waitingForWaving = false;
                StopLookingPanda();
                StopCoroutine("WaitingForWavingCoroutine");
            }

            yield return null;
        }
	}

	IEnumerator WaitingForWavingCoroutine()
	{
		while(!lookObjectHead.isWatchingTarget)
		{
			yield return null;
		}
		
		Wave();
	}
	
	void Wave()
	{
		// Fixes the body's facing, then pauses both sequences so the queued animations wait while
		// SitWave plays from its start.
		lookObjectBody.MaintainOrientation();
		
		modelAnimationSequence.Pause();
		pathAnimationSequence.Pause();

        modelAnimator.CrossFade("SitWave", 0.2f, 0, 0.0f);
        AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
	}

	private void OnSitWaveFinished()
	{
		StopWaveAtPanda();
	}
	
	/// <summary>
	/// Also ends the outer wave loop, so another WaveAtPanda call is needed to wave again.
	/// </summary>
	public override void StopWaveAtPanda()
	{
		StopLookingPanda();

		modelAnimationSequence.Resume(0.05f);
		pathAnimationSequence.Resume(0.05f);

		StopCoroutine("WaitingForWavingCoroutine");
        StopCoroutine("WaveAtPandaCoroutine");

        waitingForWaving = false;
	}

    private void RecordSandwichOriginalPosition()
    {
        originalSandwichParent = sandwich.parent;
        // Stored in world space, which ResetSandwichOriginalPosition tweens back to after
        // reparenting.
        originalSandwichPosition = sandwich.position;
        originalSandwichOrientation = sandwich.rotation;
    }
    private void ResetSandwichOriginalPosition()
    {
        sandwich.parent = originalSandwichParent;
        LeanTween.move(sandwich.gameObject, originalSandwichPosition, 0.5f);
        LeanTween.rotate(sandwich.gameObject, originalSandwichOrientation.eulerAngles, 0.5f, new System.Collections.Hashtable());
    }
    private void ResetSandwichOriginalPositionDirectly()
    {
        sandwich.parent = originalSandwichParent;
        sandwich.position = originalSandwichPosition;
        sandwich.rotation = originalSandwichOrientation;
    }
    private void RecordSunglassesOriginalPosition()
    {
        originalSunglassesParent = sunglasses.parent;
        // Stored in local space relative to the original parent, and restored after reparenting
        // back to that parent.
        originalSunglassesPosition = sunglasses.localPosition;
        originalSunglassesOrientation = sunglasses.localRotation;
    }
    private void ResetSunglassesOriginalPosition()
    {
        sunglasses.parent = originalSunglassesParent;
        sunglasses.localPosition = originalSunglassesPosition;
        sunglasses.localRotation = originalSunglassesOrientation;
    }
}
