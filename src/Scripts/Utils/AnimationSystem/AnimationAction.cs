/*
 * Base class for queued animation steps. Subclasses play their animation in Execute and call
 * FinishAction, which raises OnAnimationActionFinished so that a sequence can start the next step.
 */
using UnityEngine;

public abstract class AnimationAction {

    public delegate void AnimationActionEvent();
	public event AnimationActionEvent OnAnimationActionFinished;

	public string animationName { get; protected set; }
	
	protected int layer;

	public void FinishAction() 
	{
		if (OnAnimationActionFinished != null) 
		{
			OnAnimationActionFinished();
		}
	}

	public abstract void Execute();
	
	public abstract void Pause();
	public abstract void Resume(float normalizedTransitionTime);

}
