/*
 * Base for the sheep states. It takes the sheep's two animators, binds an AnimationSequence to
 * each (reusing one already present), and uses LookObjects found on those animators' objects to
 * turn head and body toward the panda. Pausing freezes both animators and holds back a pending
 * delayed StopWaveAtPanda, which resuming schedules again.
 */
using UnityEngine;

public class SheepAnimalState : AnimalState 
{
	
	 protected Animator modelAnimator;
	 protected Animator pathAnimator;

     protected AnimationSequence modelAnimationSequence;
     protected AnimationSequence pathAnimationSequence;

	 protected LookObject lookObjectHead;
	 protected LookObject lookObjectBody;

     bool isInvokingStopWave = false;

	protected override void Awake()
	{
		base.Awake();

        Sheep sheep = GetComponent<Sheep>();
        modelAnimator = sheep.modelAnimator;
        pathAnimator = sheep.pathAnimator;

		InitializeAnimationSequenceOn(modelAnimator, out modelAnimationSequence);
		InitializeAnimationSequenceOn(pathAnimator, out pathAnimationSequence);

		// The head and body look objects must sit on the model and path animator objects
		// respectively.
		lookObjectHead = modelAnimator.GetComponent<LookObject>();
		lookObjectBody = pathAnimator.GetComponent<LookObject>();
	}

    protected void InitializeAnimationSequenceOn(Animator anAnimator, out AnimationSequence anAnimationSequence)
	{
		anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence> ();
		if(anAnimationSequence == null)
		{
			anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
		}

        anAnimationSequence.Initialize(anAnimator);
	}

    public override void InterruptState()
    {
        StopWaveAtPanda();
        modelAnimationSequence.Stop();
        pathAnimationSequence.Stop();
        modelAnimator.Play("EmptyState");
        pathAnimator.Play("EmptyState");

        base.InterruptState();
    }
   
	protected void StartLookingPanda()
	{
		lookObjectHead.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
		lookObjectBody.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
	}
	
	protected void StopLookingPanda()
	{
		lookObjectHead.StopLookingAtTarget();
		lookObjectBody.StopLookingAtTarget();
	}

	public override void PlayAnimations()
	{
        modelAnimator.speed = 1;

        // A stop-wave call cancelled by pausing is rescheduled for a full 2 seconds, whatever time
        // was left. In that case the path animator is left at speed 0.
        if (isInvokingStopWave)
        {
            Invoke("StopWaveAtPanda", 2);
            isInvokingStopWave = false;
        }
        else
        {
            pathAnimator.speed = 1;
        }
	}
	
	public override void PauseAnimations()
	{
        modelAnimator.speed = 0;

        pathAnimator.speed = 0;

        // CancelInvoke with no argument cancels every pending Invoke on this component, not only
        // StopWaveAtPanda.
        if (IsInvoking("StopWaveAtPanda"))
        {
            CancelInvoke();
            isInvokingStopWave = true;
        }
	}
	
}
