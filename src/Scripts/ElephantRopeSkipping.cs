using UnityEngine;
using System.Collections;

public class ElephantRopeSkipping : ElephantAnimalState
{
    public Animator ropeAnimator;
    private AnimationSequence ropeAnimationSequence;

    private ElephantRest restState;

    public Transform rope;
    public Transform ropePoint;

    private Quaternion ropeOriginRotation;
    private Vector3 ropeOriginPos;
    private Transform ropeOriginParent;

    protected override void Awake()
    {
        base.Awake();
        InitializeAnimationSequence();

        restState = GetComponent<ElephantRest>();

        EnterState = Skipping;
    }

    private void InitializeAnimationSequence()
    {
        ropeAnimationSequence = ropeAnimator.GetComponent<AnimationSequence>();
        ropeAnimationSequence.Initialize(ropeAnimator);
    }

    public override void InterruptState()
    {
        pathAnimationSequence.Stop();
        pathAnimator.Play("EmptyState");
        modelAnimationSequence.Stop();
        modelAnimator.Play("Empty");
        ropeAnimationSequence.Stop();
        ropeAnimator.Play("Empty");
        if (rope.parent == ropePoint)
        {
            DetachRope();
        }
        base.InterruptState();
    }

    private IEnumerator Skipping()
    {
        canWave = false;

        ropeAnimationSequence.AddOnceAnimation("getRope", "OngetRopeFinished");
        ropeAnimationSequence.PlaySequence();

        modelAnimationSequence.AddOnceAnimation("pickUpRope", "OnpickUpRopeFinished", 0.2f);
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        ropeAnimationSequence.AddLoopingAnimation("skipping", repeats: 4);
        ropeAnimationSequence.PlaySequence();

        elephant.sweatController.TriggerSweat(false, true);
        modelAnimationSequence.AddLoopingAnimation("skipping", 0.2f, 4);
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        SoundManager.Stop("elephantVoiceSkipping","ElephantInMapSounds",0f);
        ropeAnimationSequence.AddOnceAnimation("putRope", "OnputRopeFinished");
        ropeAnimationSequence.PlaySequence();

        elephant.sweatController.TriggerSweat(false, false);
        modelAnimationSequence.AddOnceAnimation("putDownRope", "OnputDownRopeFinished", 0.2f);
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        canWave = true;

        modelAnimationSequence.AddLoopingAnimation("walk", 0.2f, 1);
        modelAnimationSequence.PlaySequence();

        pathAnimationSequence.AddOnceAnimation("SkippingToRest", "OnSkippingToRestFinished", 0.2f);
        pathAnimationSequence.PlaySequence();

        while (pathAnimationSequence.isRunning)
        {
            yield return null;
        }

        modelAnimationSequence.Stop();
        OnSkippingWalkedToRest();
    }

    private void OnSkipping()
    {
        SoundManager.PlayWithInspectorVolume("skipping", "ElephantInMapSounds");
        SoundManager.PlayWithInspectorVolume("elephantVoiceSkipping","ElephantInMapSounds");
    }

    private void OnSkippingWalkedToRest()
    {
        StopLookingPanda();
        restState.DrinkChosen();
        waitingForWaving = false;
        SendStateFinishEvent();
    }

    private void AttachRope()
    {
        ropeOriginParent = rope.parent;
        ropeOriginPos = rope.localPosition;
        ropeOriginRotation = rope.localRotation;

        rope.parent = ropePoint;
        rope.localPosition = Vector3.zero;
        rope.localRotation = Quaternion.Euler(Vector3.zero);
    }

    private void DetachRope()
    {
        rope.parent = ropeOriginParent;
        rope.localRotation = ropeOriginRotation;
        rope.localPosition = ropeOriginPos;
    }

    public override void PlayAnimations()
    {
        base.PlayAnimations();
        ropeAnimator.speed = 1;
    }

    public override void PauseAnimations()
    {
        base.PauseAnimations();
        ropeAnimator.speed = 0;
    }
}
