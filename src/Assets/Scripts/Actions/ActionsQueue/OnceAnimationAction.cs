/*
 * Plays one Animator state by cross-fading into it and finishes the action when an animation event
 * with the configured end name arrives. Pause records how far the state being played has got, and
 * Resume cross-fades back into the same state from that point.
 */
using UnityEngine;
using System.Collections;

public class OnceAnimationAction : AnimationAction {
	private Animator animator;
	private float blendDuration;
	private float normalizedTime;
	private string endEventName;
	private bool paused = false;
	private float normalizedPausedPosition;

	public OnceAnimationAction( Animator anAnimator, string anAnimationName, float aBlendDuration, 
	                           string anEndEventName, float aNormalizedTime, int aLayer = 0 )
	{
		animator = anAnimator;
		animationName = anAnimationName;
		blendDuration = aBlendDuration;
		endEventName = anEndEventName;
		normalizedTime = aNormalizedTime;
		layer = aLayer;
	}

	public override void Execute()
	{
		new Task( PlayOnceAnimation() );
	}

	public override void Pause ()
	{
		paused = true;
		AnimatorStateInfo current;

		// During a transition the next state is the one this action is moving into, so its
		// position is the one stored, not that of the state fading out.
		if( animator.IsInTransition(layer) ) {
			current = animator.GetNextAnimatorStateInfo(layer);
		} else {
			current = animator.GetCurrentAnimatorStateInfo(layer);
		}
		normalizedPausedPosition = current.normalizedTime;
	}

	public override void Resume (float normalizedTransitionTime = 0.05f)
	{
		paused = false;

		// transition time is 5% of the animation
		animator.CrossFade( animationName, normalizedTransitionTime, layer, normalizedPausedPosition );
	}

	IEnumerator PlayOnceAnimation()
	{		
		// normalizedTime is the start offset within the state: 0 starts at the beginning, 0.5
		// starts halfway through.
		animator.CrossFade( animationName, blendDuration, layer, normalizedTime );
		yield return null;	
	}

	public void ReceiveEventMessage( string eventName )
	{
		// Any other event name is ignored, so the action keeps running until the matching event
		// arrives.
		if( eventName == endEventName ) {
			FinishAction();
		}
	}
}
