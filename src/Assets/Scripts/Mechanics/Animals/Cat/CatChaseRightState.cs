/*
 * Mirror of the left chase using the right-hand jump, mouse2 and the CatChaseMouse2 path clips.
 * Here mouse2's escape starts with the jump instead of after a delay, and the run loops before and
 * after the hit are shorter. After hitting the mouse and catching breath, waving opens and the cat
 * crossfades straight into run for the return path. A wave pauses the path animator and both
 * sequences for two seconds, then resumes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatChaseRightState : CatAnimalState
{
    public float catchBreathTime;

    void Awake()
    {
        base.Awake();
        EnterState = ChaseMouse;
    }

    IEnumerator ChaseMouse()
    {
        canWave = false;
        catModelAnimationSequence.AddOnceAnimation("angryjumpright", "OnAngryJumpRightFinished", 0.2f, 0.0f);
        Invoke("PlayAngryCatSound", 0.6f);
        catModelAnimationSequence.PlaySequence();
        // Called directly, so the escape begins in the same frame as the jump.
        MouseEscape();

        while (catModelAnimationSequence.isRunning)
        {
            yield return null;
        }

        catModelAnimationSequence.AddLoopingAnimation("run", 0.2f, 0.35f);
        catModelAnimationSequence.AddOnceAnimation("runhit", "OnRunHitFinished", 0.2f, 0.0f);
        catModelAnimationSequence.AddLoopingAnimation("run", 0.2f, 5);
        catPathAnimationSequence.AddOnceAnimation("CatChaseMouse2", "OnCatChaseMouse2Finished", 0.2f, 0.0f);
        catModelAnimationSequence.PlaySequence();
        catPathAnimationSequence.PlaySequence();
        while (catPathAnimationSequence.isRunning)
        {
            yield return null;
        }

        // Stopping here drops any run loop still queued when the path clip ends.
        catModelAnimationSequence.Stop();
        catModelAnimationSequence.AddOnceAnimation("hitmouse", "OnHitMouseFinished", 0.1f, 0);
        catModelAnimationSequence.AddLoopingAnimation("catchbreath", 0.2f, catchBreathTime);
        catModelAnimationSequence.PlaySequence();
        while (catModelAnimationSequence.isRunning)
        {
            yield return null;
        }

        canWave = true;
        // The run clip for the return trip is set on the animator directly rather than queued.
        catModelAnimator.CrossFade("run", 0.2f);
        catPathAnimationSequence.AddOnceAnimation("CatChaseMouse2Return", "OnCatChaseMouse2ReturnFinished", 0.2f, 0.0f);
        catPathAnimationSequence.PlaySequence();
        catModelAnimationSequence.PlaySequence();

        while (catPathAnimationSequence.isRunning)
        {
            yield return null;
        }

        // Clears looking and polling, then hasWaved, before the finish event.
        StopWaveAtPanda();
        hasWaved = false;
        SendStateFinishEvent();
    }

    void MouseEscape()
    {
        StartCoroutine(mouse2.PlayMouse2Escape());
    }

    public override void InterruptState()
    {
        base.InterruptState();
    }

    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();
        catPathAnimator.speed = 0;
        catPathAnimationSequence.Pause();
        catModelAnimationSequence.Pause();
        catModelAnimator.CrossFade("wave", 0.05f);
        // The freeze lasts two seconds before StopWaving resumes the path and crossfades back to
        // run.
        Invoke("StopWaving", 2);
    }

    void StopWaving()
    {
        CancelInvoke("StopWaving");
        StopWaveAtPanda();
        catPathAnimationSequence.Resume(0.05f);
        catModelAnimationSequence.Resume(0.05f);
        catPathAnimator.speed = 1;
        catModelAnimator.CrossFade("run", 0.1f);
    }

    public override void PauseAnimations()
    {
        base.PauseAnimations();
        // The mice are paused along with the cat, and either may be unset.
        if(mouse1 != null)
        {
            mouse1.PauseAnimations();
        }
        if(mouse2 != null)
        {
            mouse2.PauseAnimations();
        }
    }

    public override void PlayAnimations()
    {
        base.PlayAnimations();
        if(mouse1 != null)
        {
            mouse1.PlayAnimations();
        }
        if (mouse2 != null)
        {
            mouse2.PlayAnimations();
        }
    }

    void PlayCatBroomHitSound()
    {
        SoundManager.PlayWithInspectorVolume("catHittingBroom", "CatInMapSounds", false, 0, 1);
    }

    void PlayAngryCatSound()
    {
        SoundManager.PlayWithInspectorVolume("catYell", "CatInMapSounds", false, 0, 1);
    }
}
