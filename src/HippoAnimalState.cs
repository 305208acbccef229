using UnityEngine;
using System.Collections;

public class HippoAnimalState : AnimalState
{
    protected Animator hippoModelAnimator;
    protected Animator hippoPathAnimator;
    
    protected LookObject headLookObject;
    protected LookObject bodyLookObject;

    protected AnimationSequence hippoPathAnimationSequence;
    protected AnimationSequence hippoModelAnimationSequence;

    protected bool initialized;

    protected bool canWave;
    protected bool hasWaved;

    protected string waveAnimation = string.Empty;
    protected string waveReturnAnimation = string.Empty;

    protected override void Awake()
    {
        base.Awake();

        if (!initialized)
        {
            Hippo hippo = GetComponent<Hippo>();

            hippoModelAnimator = hippo.hippoModelAnimator;
            hippoPathAnimator = hippo.hippoPathAnimator;

            headLookObject = hippo.headLookObject;
            bodyLookObject = hippo.bodyLookObject;

            InitializeAnimationSequence(hippoModelAnimator, out hippoModelAnimationSequence);
            InitializeAnimationSequence(hippoPathAnimator, out hippoPathAnimationSequence);

            initialized = true;
        }
    }

    private void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
        anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
        if (anAnimationSequence == null)
        {
            anAnimationSequence = base.gameObject.AddComponent<AnimationSequence>();
        }
        anAnimationSequence.Initialize(anAnimator);
    }

    public override void InterruptState()
    {
        hippoModelAnimationSequence.Stop();
        hippoPathAnimationSequence.Stop();
        hippoPathAnimator.Play("EmptyState");
        hippoModelAnimator.Play("EmptyState");
        base.InterruptState();
    }

    public override void PauseAnimations()
    {
        hippoModelAnimationSequence.Pause();
        hippoPathAnimationSequence.Pause();
        hippoModelAnimator.speed = 0;
        hippoPathAnimator.speed = 0;
    }

    public override void PlayAnimations()
    {
        hippoModelAnimationSequence.Resume(0.05f);
        hippoPathAnimationSequence.Resume(0.05f);
        hippoModelAnimator.speed = 1;
        hippoPathAnimator.speed = 1;
    }

    public override void WaveAtPanda()
    {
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

    protected virtual void PlayWavingAnimation()
    {
        hasWaved = true;
        SoundManager.PlayWithInspectorVolume("hippoVoiceHello", "HippoInMapSounds");
        AnimalMapScenes.GetAnimalFromType(AnimalType.Hippo).animalStateMachine.HasWaved();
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
