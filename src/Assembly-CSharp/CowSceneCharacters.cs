/*
 * Base for the cow and the monkey. Each has a root Animator on its own object that moves it
 * through the scene and a model Animator for the body, and each Animator gets an
 * AnimationSequence. Subclasses queue clips on these sequences and wait for them through
 * PlayAnimationSequence.
 */
using UnityEngine;
using System.Collections;

public class CowSceneCharacters : MonoBehaviour
{
    protected Animator rootAnimator;
    protected AnimationSequence rootAnimationSequence;
    public Animator modelAnimator;
    protected AnimationSequence modelAnimationSequence;

    protected virtual void Awake()
    {
        rootAnimator = GetComponent<Animator>();
        // The root Animator is found with GetComponent, so it must sit on the same object as this
        // component.
        InitializeAnimationSequenceOn(modelAnimator, out modelAnimationSequence);
        InitializeAnimationSequenceOn(rootAnimator, out rootAnimationSequence);
        
    }

    protected void InitializeAnimationSequenceOn(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
        // Reuses an AnimationSequence already on the Animator's object so that repeated setup
        // doesn't stack components.
        anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
        if (anAnimationSequence == null)
        {
            anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
        }
        anAnimationSequence.Initialize(anAnimator, 0);
        
    }

    protected void InitializeAnimationSequences()
    {
        // Unlike InitializeAnimationSequenceOn, this always adds new components without checking
        // for existing ones.
        rootAnimationSequence = gameObject.AddComponent<AnimationSequence>();
        modelAnimationSequence = modelAnimator.gameObject.AddComponent<AnimationSequence>();
        rootAnimationSequence.Initialize(rootAnimator, 0);
        modelAnimationSequence.Initialize(modelAnimator, 0);
    }
    
    protected IEnumerator PlayAnimationSequence(AnimationSequence animationSequence)
    {
        animationSequence.PlaySequence();
        // Callers wrap this in yield return StartCoroutine so they resume only after the queued
        // clips finish.
        while (animationSequence.isRunning)
        {
            yield return null;
        }
    }

	public virtual void PauseAnimations () {
		// Speed 0 freezes both animators in place, and PlayAnimations sets them back to 1.
		rootAnimator.speed = 0;
		modelAnimator.speed = 0;
	}
	public virtual void PlayAnimations()
	{
		rootAnimator.speed = 1;
		modelAnimator.speed = 1;
	}
}
