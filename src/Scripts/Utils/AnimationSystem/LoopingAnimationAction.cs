/*
 * Plays one Animator state as a queued step. Execute runs PlayLoopingAnimation through Task, which
 * crossfades in, waits for the duration or the repeat count, and then raises the finished event.
 * Pause saves the normalized time and freezes the elapsed count, and Resume crossfades back to
 * that point.
 */
using UnityEngine;
using System.Collections;

public class LoopingAnimationAction : AnimationAction {
	
    private Animator animator;

	private float blendDuration;

	private float duration;

	private bool paused = false;

	private float normalizedPausedPosition;

	private int repeats;

    public LoopingAnimationAction(Animator anAnimator, string anAnimationName, float aBlendDuration, float aDuration, int aLayer = 0, int aRepeats = 0) {
        this.animator = anAnimator;
        this.animationName = anAnimationName;
        this.blendDuration = aBlendDuration;
		this.duration = aDuration;
		this.layer = aLayer;
		this.repeats = aRepeats;
	}

    public override void Execute() {
        new Task(PlayLoopingAnimation());
    }
	
	public override void Pause()
	{
		paused = true;
		//Get normalized time to resume
		AnimatorStateInfo AnimatorState;
		// During a transition, the next state's time is saved, since that is where playback is
		// heading.
		if(animator.IsInTransition(layer)) {
			AnimatorState = animator.GetNextAnimatorStateInfo(layer);
		}
		else {
			AnimatorState = animator.GetCurrentAnimatorStateInfo(layer);
		}

		normalizedPausedPosition = AnimatorState.normalizedTime;
	}

	public override void Resume(float normalizedTransitionTime = 0.05f)
	{
		paused = false;
		
		// Replays the same animation (it doesn't matter if it is actually playing)
		animator.CrossFade(animationName, normalizedTransitionTime, layer, normalizedPausedPosition);
	}

    private IEnumerator PlayLoopingAnimation() {
        // With a duration of 2 and repeats of 0, the loop ends after about 2 s of unpaused time.
        float timeElapsed = 0.0f;

        //Play the looping animation with a blend for transition
        animator.CrossFade(animationName, blendDuration);

        //Till duration
        while(timeElapsed < duration && (repeats <= 0 || !animator.GetCurrentAnimatorStateInfo(layer).IsName(animationName) || animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < repeats)) {
            yield return null;

			// Paused frames do not count toward the duration, but the repeat check still reads the
			// Animator's time.
			if(!paused) {
				timeElapsed += Time.deltaTime;
			}
        }
		
        FinishAction();
    }
}
