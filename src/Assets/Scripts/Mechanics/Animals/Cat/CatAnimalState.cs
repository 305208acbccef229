/*
 * Shared base for the cat's states. Awake copies the scene references from the Cat component once,
 * records the model's starting local pose and attaches an AnimationSequence to the model and path
 * animators. Waving works by polling: WaveAtPanda starts a coroutine that turns head and body
 * toward the player while canWave holds and calls PlayWavingAnimation once the head is watching,
 * with hasWaved blocking a repeat until StopWaveAtPanda clears it. InterruptState stops both
 * sequences, resets animators and mice, and restores the model pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatAnimalState : AnimalState
{
    protected Animator catModelAnimator;
    protected Animator catPathAnimator;
    protected LookObject headLookObject;
    protected LookObject bodyLookObject;
    protected AnimationSequence catPathAnimationSequence;
    protected AnimationSequence catModelAnimationSequence;
    protected EscapingMouse mouse1;
    protected EscapingMouse mouse2;
    /// <summary>
    /// Lets each state instance run the setup only once, even if Awake is called again.
    /// </summary>
    protected bool initialized;
    protected bool canWave;
    protected bool hasWaved;

    Transform catModel;
    Vector3 catInitLocalPosition;
    Quaternion catInitLocalRotation;

    protected override void Awake()
    {
        base.Awake();
        if (initialized == false)
        {
            Cat cat = GetComponent<Cat>();
            catModelAnimator = cat.catModelAnimator;
            catPathAnimator = cat.catPathAnimator;
            headLookObject = cat.headLookObject;
            bodyLookObject = cat.bodyLookObject;
            mouse1 = cat.mouse1;
            mouse2 = cat.mouse2;
            catModel = cat.catModel;
            catInitLocalPosition = catModel.localPosition;
            catInitLocalRotation = catModel.localRotation;
            InitializeAnimationSequence(catModelAnimator, out catModelAnimationSequence);
            InitializeAnimationSequence(catPathAnimator, out catPathAnimationSequence);
            initialized = true;
        }
    }

    void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
        // An existing sequence on the animator's object is reused, so states sharing one animator
        // drive the same sequence component.
        anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
        if (anAnimationSequence == null)
        {
            anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();;
        }
        anAnimationSequence.Initialize(anAnimator, 0);
    }

    public override void InterruptState()
    {
        catModelAnimationSequence.Stop();
        catPathAnimationSequence.Stop();
        catPathAnimator.Play("EmptyState");
        catModelAnimator.Play("EmptyState");
        mouse1.Interrupt();
        mouse2.Interrupt();
        hasWaved = false;
        // Restores the pose captured in Awake so whatever runs next starts from the model's
        // original spot.
        ResetCatTransform();
        base.InterruptState();
    }

    public override void PauseAnimations()
    {
        catModelAnimationSequence.Pause();
        catPathAnimationSequence.Pause();
        // Animator speed is zeroed alongside the sequences so clips already playing freeze too.
        catModelAnimator.speed = 0;
        catPathAnimator.speed = 0;
    }

    public override void PlayAnimations()
    {
        catModelAnimationSequence.Resume(0.05f);
        catPathAnimationSequence.Resume(0.05f);
        catModelAnimator.speed = 1;
        catPathAnimator.speed = 1;
    }

    public override void WaveAtPanda()
    {
        if(hasWaved == false)
        {
            StartLookAtPanda();
            // Started by name so StopWaveAtPanda can stop it with the same string.
            StartCoroutine("WaitingForWaving");
        }        
    }

    public override void StopWaveAtPanda()
    {
        hasWaved = false;
        StopLookAtPanda();
        StopCoroutine("WaitingForWaving");
    }

    IEnumerator WaitingForWaving()
    {
        while(true)
        {
            if(canWave == true)
            {
                StartLookAtPanda();
                // Waves only after the head has turned onto the target, and only once per hasWaved
                // cycle.
                if (headLookObject.isWatchingTarget == true && hasWaved == false)
                {
                    PlayWavingAnimation();
                }
            }
            else
            {
                StopLookAtPanda();
            }
            yield return null;
        }
    }

    protected virtual void PlayWavingAnimation()
    {
        hasWaved = true;
        // hasWaved is set before reporting so the polling loop does not trigger the wave again
        // next frame; subclasses add the clip.
        AnimalMapScenes.GetAnimalFromType(AnimalType.Cat).animalStateMachine.HasWaved();
    }

    protected virtual void StartLookAtPanda()
    {
        if(headLookObject != null)
        {
            headLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
        }
        if (bodyLookObject != null)
        {
            bodyLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
        }
    }

    protected virtual void StopLookAtPanda()
    {
        if(headLookObject != null)
        {
            headLookObject.StopLookingAtTarget();
        }
        
        if(bodyLookObject != null)
        {
            bodyLookObject.StopLookingAtTarget();
        }
    }

    void ResetCatTransform()
    {
        catModel.localPosition = catInitLocalPosition;
        catModel.localRotation = catInitLocalRotation;
    }
}
