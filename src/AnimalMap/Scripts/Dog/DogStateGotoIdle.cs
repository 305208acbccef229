using UnityEngine;
using System.Collections;

/// <summary>
/// Dog state goto idle.
/// </summary>
public class DogStateGotoIdle : DogAnimalState
{
    bool isWaving = false;

	void Awake()
	{
		base.Awake();
		// GotoBone plays the DogPathGotoIdle path here.
		EnterState = GotoBone;
	}
	
	IEnumerator GotoBone()
	{
		// Waving is allowed for the whole walk, so PlayWavingAnimation may stop the path at any
		// point.
		canWave = true;
		
		// Showing walking animation
		dogModelAnimator.CrossFade("walk", 0.2f);
		
		// Used to play the animation
		dogPathAnimationSequence.AddOnceAnimation( "DogPathGotoIdle", "OnGotoIdleFinished", 0.2f, 0.0f );
		dogPathAnimationSequence.PlaySequence();
		
		// Waiting for the current sequence to finish
		while(dogPathAnimationSequence.isRunning){
			yield return null;
		}

		// Cleared before the finish event so the flag does not carry into the next state.
		hasWaved = false;
		
		SendStateFinishEvent();
	}
	
	protected override void PlayWavingAnimation()
	{
		base.PlayWavingAnimation();
		
		//  Stop dog movement
		dogPathAnimator.speed = 0.0f;
		dogPathAnimationSequence.Pause();
		dogModelAnimationSequence.Pause();
		
		// Show standing animation waving
		dogModelAnimator.CrossFade("standwave", 0.05f);
		
		Invoke("StopWaving", 2.0f);
		// Tells PauseAnimations and PlayAnimations that a StopWaving call is pending.
		isWaving = true;
	}
	
	public override void PauseAnimations()
	{
		dogModelAnimationSequence.Pause();
		dogPathAnimationSequence.Pause();
		
		dogModelAnimator.speed = 0.0f;
		dogPathAnimator.speed = 0.0f;
		
		if(isWaving){
			// A pause drops the pending StopWaving; PlayAnimations then schedules a fresh full 2 s
			// wait, not the time left.
			CancelInvoke("StopWaving");
		}
	}
	
	public override void PlayAnimations()
	{
		dogModelAnimationSequence.Resume(0.05f);
		dogModelAnimator.speed = 1.0f;
		
		if(isWaving){
			// While waving the path stays stopped; StopWaving restarts it.
			Invoke("StopWaving", 2.0f);
		}else{
			//Resume walk animation
			dogPathAnimationSequence.Resume(0.05f);
			dogPathAnimator.speed = 1.0f;
		}
	}

	void StopWaving()
	{
		isWaving = false;
		
		// Removes any second StopWaving that PlayAnimations may have scheduled.
		CancelInvoke("StopWaving");
		
		// Have to look at panda
		StopWaveAtPanda();
		
		// Resume walk
		dogPathAnimationSequence.Resume(0.05f);
		dogModelAnimationSequence.Resume(0.05f);
		
		dogPathAnimator.speed = 1.0f;
		// Show walking animation
		dogModelAnimator.CrossFade("walk", 0.05f);
	}
}
