/*
 * Base for the bear states. Awake attaches an AnimationSequence to the Bear's model Animator for
 * subclasses to queue clips on. Interrupting stops that sequence and forces the "EmptyState" clip.
 * Pausing and resuming freeze and restart the Animator and carry over a pending StopWaveAtPanda
 * call.
 */
using UnityEngine;

public class BearAnimalState : AnimalState {
	
	// Associate animation script
	public Animator modelAnimator;
	protected AnimationSequence modelAnimationSequence;
	
	// Path Animation
	protected AnimationSequence pathAnimationSequence;
	
	// Bear Stories
	public LookObject lookObjectHead;
	public LookObject lookObjectBody;
	
	bool isInvokingStopWave;


	protected override void Awake(){
		base.Awake();
		
		Bear bear = GetComponent<Bear>();
		
		InitializeAnimationSequenceOn(bear.modelAnimator, out modelAnimationSequence);
	}
	
	/// <summary>
	/// Reuses an AnimationSequence already on the animator's object and adds one only when none is
	/// found, so repeated calls do not stack components.
	/// </summary>
	protected void InitializeAnimationSequenceOn (Animator anAnimator, out AnimationSequence anAnimationSequence) {
		anAnimationSequence = anAnimator.GetComponent<AnimationSequence>();
		if(anAnimationSequence == null){
			anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
		}
		anAnimationSequence.Initialize(anAnimator, 0);
	}

	public override void InterruptState() {
		
		StopWaveAtPanda();
		
		modelAnimationSequence.Stop();
		modelAnimator.Play("EmptyState");

		base.InterruptState();
	}

	protected void StartLookingPanda(){
		lookObjectBody.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
	}

	protected void StopLookingPanda(){
		lookObjectBody.StopLookingAtTarget();
	}

	public override void PlayAnimations(){
		modelAnimator.speed = 1.0f;
		if(isInvokingStopWave){
			Invoke("StopWaveAtPanda", 2.0f);
		}
	}
	
	public override void PauseAnimations(){
		modelAnimator.speed = 0.0f;
		// The argument-free CancelInvoke clears every pending Invoke on this behaviour. The flag
		// lets PlayAnimations schedule StopWaveAtPanda again, with a fresh 2-second delay rather
		// than the time that was left.
		if(IsInvoking("StopWaveAtPanda")){
			CancelInvoke();
			isInvokingStopWave = true;
		}
	}
	
}
