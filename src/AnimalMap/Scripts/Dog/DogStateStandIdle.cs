/*
 * Keeps the dog in its idle loop for a random 3 to 6 seconds and then reports the state finished,
 * letting it wave at the panda in between. A wave pauses both animation sequences and the path
 * animator, and StopWaving, run two seconds later, resumes them and returns to the standidle clip.
 * Pausing cancels a pending StopWaving, and resuming reschedules it for a full two seconds.
 */
using UnityEngine;
using System.Collections;

public class DogStateStandIdle : DogAnimalState
{
    bool isWaving = false;
	void Awake()
	{
		base.Awake();
		EnterState = StandIdle;
	}
	
	IEnumerator StandIdle()
	{
		canWave = true;
		
		float randomDuration = UnityEngine.Random.Range(3.0f, 6.0f);
		dogModelAnimationSequence.AddLoopingAnimation("standidle", 0.2f, randomDuration);
		dogModelAnimationSequence.PlaySequence();
		
		while(dogModelAnimationSequence.isRunning){
			yield return null;
		}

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
        isWaving = true;
	}
	
	public override void PauseAnimations()
	{
		dogModelAnimationSequence.Pause();
		dogPathAnimationSequence.Pause();
		
		dogModelAnimator.speed = 0.0f;
		dogPathAnimator.speed = 0.0f;
		
		if(isWaving){
			CancelInvoke("StopWaving");
		}
	}
	
	public override void PlayAnimations()
	{
		dogModelAnimationSequence.Resume(0.05f);
		dogModelAnimator.speed = 1.0f;
		
		// While a wave is frozen, the path stays stopped; only StopWaving restarts it.
		if(isWaving){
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
		
		CancelInvoke("StopWaving");
		
		// Have to look at panda
		StopWaveAtPanda();		
		
		// Resume walk
		dogPathAnimationSequence.Resume(0.05f);
		dogModelAnimationSequence.Resume(0.05f);
		
		dogPathAnimator.speed = 1.0f;
		
		//Resume idle animation
		dogModelAnimator.CrossFade("standidle", 0.1f);
	}
}
