/*
 * Base for the elephant's states, driving two animators through AnimationSequence components: one
 * on this object for the path and one on the model. Waving runs as a watcher coroutine that checks
 * canWave every frame, turning head and body toward the panda when it is set and undoing that when
 * it is cleared. Once the head is watching, Wave pauses movement, plays the hello sound and the
 * wave clip, and schedules StopWaveAtPanda after three seconds. Pause and play carry a pending
 * stop across a pause.
 */
using UnityEngine;
using System.Collections;

public class ElephantAnimalState : AnimalState
{
	//Animation sequence only works at a character level
	protected Animator pathAnimator;
	protected AnimationSequence pathAnimationSequence;
	
	protected Animator modelAnimator;
	protected AnimationSequence modelAnimationSequence;
	
	protected bool canWave;
	protected bool waitingForWaving;
	
	protected LookObject lookObjectHead;
	protected LookObject lookObjectBody;
	
	protected Elephant elephant;
	
	/// <summary>
	/// Set when a pause cancelled a pending StopWaveAtPanda, so that PlayAnimations reschedules it.
	/// </summary>
	private bool isInvokingStopWave;
	
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
		
		elephant = GetComponent<Elephant>();
		lookObjectHead = elephant.lookObjectHead;
		lookObjectBody = elephant.lookObjectBody;
		
		InitializeAnimationSequence();
	}
	
	void Update()
	{

	}
	
	void InitializeAnimationSequence()
	{
		pathAnimator = GetComponent<Animator>();
		pathAnimationSequence = gameObject.GetComponent<AnimationSequence>();
		pathAnimationSequence.Initialize(pathAnimator, 0);
		
		modelAnimator = elephant.modelAnimator;
		modelAnimationSequence = modelAnimator.GetComponent<AnimationSequence>();
		modelAnimationSequence.Initialize(modelAnimator, 0);
	}
	
	public override void WaveAtPanda()
	{
		StartCoroutine("WaveAtPandaCoroutine");
	}
	
	IEnumerator WaveAtPandaCoroutine()
	{
		while(true)
		{
			// Acts only when canWave changes, so the look and the waiting coroutine start or stop
			// once for each change.
			if(canWave && !waitingForWaving)
			{
				waitingForWaving = true;
				StartLookingPanda();
				StartCoroutine("WaitingForWavingCoroutine");
			}else if(!canWave && waitingForWaving){
				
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
	
	protected void Wave()
	{
		lookObjectBody.MaintainOrientation();
		modelAnimationSequence.Pause();
		pathAnimator.speed = 0;
		
		SoundManager.PlayWithInspectorVolume("elephantVoiceHello", "ElephantInMapSounds", false, 0.0f, 1.0f);
		
		modelAnimator.CrossFade("wave", 0.2f, 0, 0);
		
		Invoke("StopWaveAtPanda", 3.0f);
		// Reports the wave to the elephant's state machine, which it looks up through
		// AnimalMapScenes.
		AnimalMapScenes.GetAnimalFromType(AnimalType.Elephant).animalStateMachine.HasWaved();
	}
	
	public override void StopWaveAtPanda()
	{
		StopLookingPanda();

		modelAnimationSequence.Resume(0.05f);
		pathAnimator.speed = 1;

		// CancelInvoke without a name cancels every pending Invoke on this component.
		CancelInvoke();
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		
		waitingForWaving = false;	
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
		modelAnimator.speed = 1.0f;
		
		if(isInvokingStopWave){
			// A wave resumed after a pause stops two seconds after play, not after the three it
			// was first given.
			Invoke("StopWaveAtPanda", 2.0f);
			isInvokingStopWave = false;
		}else{
			pathAnimator.speed = 1.0f;
		}
	}
	
	public override void PauseAnimations()
	{
		modelAnimator.speed = 0.0f;
		pathAnimator.speed = 0.0f;
		
		if(IsInvoking("StopWaveAtPanda")){
			CancelInvoke();
			isInvokingStopWave = true;
		}
	}
}
