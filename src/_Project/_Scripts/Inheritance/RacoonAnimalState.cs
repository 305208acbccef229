/*
 * Base for the racoon states. In Awake it copies the racoon's animators and look objects, makes
 * sure each animator's GameObject has an initialized AnimationSequence, and records the local
 * pose. Interrupting stops both sequences, sends both animators to an empty state and restores
 * that pose. Waving runs a per-frame coroutine that, while canWave is set, turns head and body
 * toward the panda's head. Once the head is watching and no wave has happened yet, it calls
 * PlayWavingAnimation, which subclasses extend with the actual wave.
 */
using UnityEngine;
using System.Collections;

public class RacoonAnimalState : AnimalState 
{
    protected Animator racoonModelAnimator = null;
    protected Animator racoonPathAnimator = null;
    protected LookObject headLookObject = null;
    protected LookObject bodyLookObject = null;
    protected AnimationSequence racoonPathAnimationSequence = null;
    protected AnimationSequence racoonModelAnimationSequence = null;

    protected bool initialized = false;

    protected bool canWave = false;

    protected bool hasWaved = false;

    private Quaternion initLocalOrientation;
    private Vector3 initLocalPosition; 
    private Transform myTransform; 
	
	protected override void Awake()
	{
		base.Awake();
        // The guard makes the setup and pose recording run once per instance, even if Awake is
        // reached more than once.
        if (!initialized)
        {
            Racoon racoon = GetComponent<Racoon>();
            racoonModelAnimator = racoon.racoonModelAnimator;
            racoonPathAnimator = racoon.racoonPathAnimator;
            headLookObject = racoon.headLookObject;
            bodyLookObject = racoon.bodyLookObject;

            this.InitializeAnimationSequence(racoonModelAnimator, out racoonModelAnimationSequence);
            this.InitializeAnimationSequence(racoonPathAnimator, out racoonPathAnimationSequence);
            myTransform = transform;
            initLocalOrientation = myTransform.localRotation;
            initLocalPosition = myTransform.localPosition;

            initialized = true;
        }
	}
    
    /// <summary>
    /// Reuses an AnimationSequence already on the animator's GameObject, adding one only if none
    /// exists, then binds it to the animator. Several states on one animal therefore share the same
    /// sequence component.
    /// </summary>
    private void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
        anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
        if (anAnimationSequence == null)
        {
            anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
        }
        anAnimationSequence.Initialize(anAnimator);
    }
    public override void InterruptState()
    {
        racoonModelAnimationSequence.Stop();
        racoonPathAnimationSequence.Stop();
        racoonPathAnimator.Play("EmptyState");
        racoonModelAnimator.Play("EmptyState");
        myTransform.localRotation = initLocalOrientation;
        myTransform.localPosition = initLocalPosition;
        hasWaved = false;
		
		base.InterruptState();
    }
	
	public override void PauseAnimations()
	{		
		racoonModelAnimationSequence.Pause();
		racoonPathAnimationSequence.Pause();
        racoonModelAnimator.speed = 0;
        racoonPathAnimator.speed = 0;
	}
	
	public override void PlayAnimations()
	{		
		racoonModelAnimationSequence.Resume(0.05f);
		racoonPathAnimationSequence.Resume(0.05f);
        racoonModelAnimator.speed = 1;
        racoonPathAnimator.speed = 1;
	}
	
	public override void WaveAtPanda()
	{
        // hasWaved stops a second wave loop from starting after a wave; StopWaveAtPanda or
        // InterruptState clears it.
        if (!hasWaved)
        {
            StartLookAtPanda();
            StartCoroutine("WaitingForWaving");
        }
	}
	
	public override void StopWaveAtPanda()
	{
        hasWaved = false;
		StopLookAtPanda();
		StopCoroutine("WaitingForWaving");
	}
    /// <summary>
    /// Runs every frame until StopWaveAtPanda stops it by name; while canWave is false it releases
    /// both look objects each frame.
    /// </summary>
    private IEnumerator WaitingForWaving()
    {
        while (true)
        {
            if (canWave)
            {
                StartLookAtPanda();

                if (headLookObject.isWatchingTarget && !hasWaved)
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
    /// <summary>
    /// Marks the wave as done so the loop does not trigger it again, freezes the body's orientation
    /// and reports the wave to the racoon's state machine.
    /// </summary>
    protected virtual void PlayWavingAnimation()
    {
        hasWaved = true;
        bodyLookObject.MaintainOrientation();
        AnimalMapScenes.GetAnimalFromType(AnimalType.Racoon).animalStateMachine.HasWaved();
    }
    protected virtual void StartLookAtPanda()
    {
        if (headLookObject != null)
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
        if (headLookObject != null)
        {
            headLookObject.StopLookingAtTarget();
        }
        if (bodyLookObject != null)
        {
            bodyLookObject.StopLookingAtTarget();
        }
    }
}
