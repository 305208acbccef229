/*
 * On entry, the chopping state queues one looping chop clip of random length and plays it. It
 * waits until the sequence stops running, then reports the state finished.
 */
using UnityEngine;
using System.Collections;
using System;

public class BearStateChoppingWood : AnimalState {
	
	Animator animator;
	
	// Timekeeping variables
	AnimationSequence animationSequence;
	float timeElapsed;
	
	void Start () {
		base.Awake();

		EnterState = ChoppingWood;

		// Get components
		animator = GetComponent<Animator>();
		
		// Initalize
		InitializeAnimationSequence();
	}
	
	void InitializeAnimationSequence(){
		animationSequence = gameObject.GetComponent<AnimationSequence>();
		if(animationSequence == null){
			animationSequence = gameObject.AddComponent<AnimationSequence>();
		}
		animationSequence.Initialize(animator, 0);
	}
	
	void Update () {
	
	}
	
	IEnumerator ChoppingWood(){
		AddChoppingAnimation();
		animationSequence.PlaySequence();
		
		while(animationSequence.isRunning){
			yield return null;
		}
		
		SendStateFinishEvent();
	}
	
	void AddChoppingAnimation(){
		// Random amount of chopping
		float chopTime = UnityEngine.Random.Range(4.0f, 7.0f);
		animationSequence.AddLoopingAnimation("BearChoppingWood", 0.2f, chopTime);
	}
}
