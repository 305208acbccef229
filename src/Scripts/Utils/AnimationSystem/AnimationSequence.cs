/*
 * Plays animation actions one after another on an Animator. Initialize must run first to create
 * the queue; the Add methods then enqueue actions, and PlaySequence executes the first one. Each
 * action's finished event triggers the next, and isRunning turns false once the queue empties.
 * Pause and Resume act only on the current action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationSequence : MonoBehaviour {
	
	public Animator animator { get; set; } //Animator de la secuencia
	
	[HideInInspector]
	public bool isRunning = false;
	
	/// <summary>
	/// This layer is passed only to looping actions; once-actions are built without it.
	/// </summary>
	private int layer; //Capa del animator seleccionada
    private Queue<AnimationAction> animationActionQueue; //Cola de animaciones que se ejecutan secuencialmente
	private AnimationAction currentAnimationAction;
	private bool paused;

    public void Initialize(Animator anAnimator, int aLayer = 0) {
        animator = anAnimator;
        animationActionQueue = new Queue<AnimationAction> ();

		this.layer = aLayer;
    }

	public void AddLoopingAnimation(string anAnimationName, float aBlendDuration = 0.2f, float aDuration = Mathf.Infinity) {
		LoopingAnimationAction action = new LoopingAnimationAction(animator, anAnimationName, aBlendDuration, aDuration, layer);
		animationActionQueue.Enqueue(action);
	}

	/// <summary>
	/// The duration is infinite, so this action ends only when the state's normalized time reaches
	/// repeats. For example, 3 ends it after three full cycles, and 0 never ends it.
	/// </summary>
	public void AddLoopingAnimation(string anAnimationName, int repeats, float transitionDuration = 0.2f) {
		animationActionQueue.Enqueue(new LoopingAnimationAction(animator, anAnimationName, transitionDuration, Mathf.Infinity, layer, repeats));
	}
		
	public void AddOnceAnimation(string anAnimationName, string endEventName, float aBlendDuration = 0.2f, float normalizedTime = 0f)
	{
		OnceAnimationAction action = new OnceAnimationAction(animator, anAnimationName, aBlendDuration, endEventName, normalizedTime);
		animationActionQueue.Enqueue(action);
	}
	
	public void PlaySequence()
	{
		isRunning = true;
		PlayNextAction();
	}

	/// <summary>
	/// Skips the current action: it is unsubscribed and the next action runs without waiting for
	/// its finish event.
	/// </summary>
	public void ForceToPlayNextAction() {
		PlayNextAction();
	}
	
	public void Pause() {
		if(!paused && currentAnimationAction != null) {
			paused = true;
			currentAnimationAction.Pause();
		}
	}

	public void Resume(float normalizedTransitionTime = 0.05f) {
		if(paused && currentAnimationAction != null) {
			paused = false;
			currentAnimationAction.Resume(normalizedTransitionTime);
		}
	}

	/// <summary>
	/// Clears the pending actions but leaves the current one playing and subscribed, so its finish
	/// calls PlayNextAction on the empty queue.
	/// </summary>
	public void Stop() {
		//Empty all the actions
		animationActionQueue.Clear();
		
		isRunning = false;
	}

	public string GetCurrentAnimationName()
	{
		if(currentAnimationAction != null)
		{
			return currentAnimationAction.animationName;
		}

		return null;
	}

	private void PlayNextAction() {
		if(currentAnimationAction != null)
		{
			// Unsubscribing the old action first keeps a late finish from a skipped action from
			// advancing the queue a second time.
			currentAnimationAction.OnAnimationActionFinished -= HandleOnAnimationActionFinished;
		}

		if(animationActionQueue.Count > 0) 
		{
			currentAnimationAction = animationActionQueue.Dequeue();
			currentAnimationAction.OnAnimationActionFinished += HandleOnAnimationActionFinished;
			currentAnimationAction.Execute();
		} 
		else 
		{
			currentAnimationAction = null;
			isRunning = false;
		}
	}
	
	private void HandleOnAnimationActionFinished() 
	{
		PlayNextAction();
	}
		
	//Esto es por si acaso tiene en medio algún evento en cuyo caso se solapan
	private void OnAnimationSequenceEvent(string message) 
	{
		// Only a current OnceAnimationAction receives the event message; other actions ignore it.
		if(currentAnimationAction is OnceAnimationAction) 
		{
			((OnceAnimationAction)currentAnimationAction).ReceiveEventMessage(message);
		}
	}
	
}
