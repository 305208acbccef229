using UnityEngine;
using System.Collections;

public class DogStatePlaceBone : DogAnimalState
{
	/// <summary>
	/// True only during path legs; StopWaving reads it to choose between the walk and holdingBone
	/// clips.
	/// </summary>
	bool isWalking = false;
    bool isWaving = false;
	void Awake()
	{
		base.Awake();
		EnterState = PlaceBone;
	}
	
	IEnumerator PlaceBone()
	{
		// The bone is attached before the first leg so it travels with the dog.
		AttachBone();
		// Waving stays allowed through all three legs and the holdingBone pauses in between.
		canWave = true;
		isWalking = true;
		
		dogModelAnimator.CrossFade("walk", 0.2f);
		// Used to play the animation
		dogPathAnimationSequence.AddOnceAnimation( "DogPathPlaceBone", "OnPlaceBoneFinished", 0.2f, 0.0f );
		dogPathAnimationSequence.PlaySequence();
		
		// Waiting for the current sequence to finish
		while(dogPathAnimationSequence.isRunning){
			yield return null;
		}
		
		// Set before the holdingBone clip so a wave during it returns to holdingBone, not walk.
		isWalking = false;
		
		SoundManager.PlayWithInspectorVolume("dogVoiceHuh", "DogInMapSounds", false, 0.0f, 1.0f);
		
		// Used to play the animation
		dogModelAnimationSequence.AddOnceAnimation( "holdingBone", "OnHoldingBoneFinished", 0.2f, 0.0f );
		dogModelAnimationSequence.PlaySequence();
		
		while(dogModelAnimationSequence.isRunning){
			yield return null;
		}
		
		//*************** 2
		isWalking = true;
		dogModelAnimator.CrossFade("walk", 0.2f);
		// Used to play the animation
		dogPathAnimationSequence.AddOnceAnimation( "DogPathPlaceBone2", "OnPlaceBoneFinished2", 0.2f, 0.0f );
		dogPathAnimationSequence.PlaySequence();
		
		// Waiting for the current sequence to finish
		while(dogPathAnimationSequence.isRunning){
			yield return null;
		}
		
		isWalking = false;
		
		SoundManager.PlayWithInspectorVolume("dogVoiceHuh", "DogInMapSounds", false, 0.0f, 1.0f);
		
		// Used to play the animation
		dogModelAnimationSequence.AddOnceAnimation( "holdingBone", "OnHoldingBoneFinished", 0.2f, 0.0f );
		dogModelAnimationSequence.PlaySequence();
		
		while(dogModelAnimationSequence.isRunning){
			yield return null;
		}
		
		//************** 3
		isWalking = true;
		
		dogModelAnimator.CrossFade("walk", 0.2f);
		// Used to play the animation
		dogPathAnimationSequence.AddOnceAnimation( "DogPathPlaceBone3", "OnPlaceBoneFinished3", 0.2f, 0.0f );
		dogPathAnimationSequence.PlaySequence();
		
		// Waiting for the current sequence to finish
		while(dogPathAnimationSequence.isRunning){
			yield return null;
		}
		
		isWalking = false;
		
		SoundManager.PlayWithInspectorVolume("dogVoiceHuh", "DogInMapSounds", false, 0.0f, 1.0f);
		
		// Used to play the animation
		dogModelAnimationSequence.AddOnceAnimation( "holdingBone", "OnHoldingBoneFinished", 0.2f, 0.0f );
		dogModelAnimationSequence.PlaySequence();
		
		while(dogModelAnimationSequence.isRunning){
			yield return null;
		}
		
		// Cleared only after all three legs, just before the finish event.
		hasWaved = false;
		
		SendStateFinishEvent();
	}
	
	void AttachBone()
	{
		dogBone.AttachTo(dogBoneAttachPoint);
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
		//Resume walk animation
		dogModelAnimator.CrossFade(isWalking?"walk":"holdingBone", 0.1f);
	}
}
