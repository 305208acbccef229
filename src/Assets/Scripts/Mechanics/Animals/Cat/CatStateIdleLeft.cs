/*
 * Idle state matching CatStateIdle but driven by mouse2. The cat stands for a random 4–8 seconds
 * with waving allowed, then blocks waving and starts mouse2's come-out routine. The state finishes
 * only when mouse2 raises its came-out event, not when the coroutine returns. Waving pauses both
 * sequences for two seconds, then crossfades back to standing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatStateIdleLeft : CatAnimalState
{
    Vector3 startPosition;
    Quaternion startRotation;

    void Awake()
    {
        base.Awake();
        EnterState = PlayIdle;
        // Subscribed in Awake, once per instance, so mouse2's event drives the finish.
        mouse2.OnMouse2CameOut += OnMouse2CameOut;
    }

    IEnumerator PlayIdle()
    {
        canWave = true;
        float randomDuration = Random.Range(4f, 8f);
        catModelAnimationSequence.AddLoopingAnimation("standile", 0.2f, randomDuration);
        catModelAnimationSequence.PlaySequence();

        while (catModelAnimationSequence.isRunning)
        {
            yield return null;
        }
        canWave = false;
        PlayMouse2ComeOut();
        catModelAnimator.CrossFade("standile", 0.2f);
        yield return null;
    }

    void PlayMouse2ComeOut()
    {
        StartCoroutine(mouse2.PlayMouse2ComeOut());
    }

    void OnMouse2CameOut()
    {
        StopWaveAtPanda();
        hasWaved = false;
        // Looking and polling are stopped and hasWaved is reset so a later entry can wave again.
        SendStateFinishEvent();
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
        Invoke("StopWaving", 2);
    }

    void StopWaving()
    {
        CancelInvoke("StopWaving");
        StopWaveAtPanda();
        catPathAnimationSequence.Resume(0.05f);
        catModelAnimationSequence.Resume(0.05f);
        catPathAnimator.speed = 1;
        catModelAnimator.CrossFade("standile", 0.1f);
    }

    public override void PauseAnimations()
    {
        base.PauseAnimations();
        if (mouse1 != null)
        {
            mouse1.PauseAnimations();
        }
        if (mouse2 != null)
        {
            mouse2.PauseAnimations();
        }
    }

    public override void PlayAnimations()
    {
        base.PlayAnimations();
        if (mouse1 != null)
        {
            mouse1.PlayAnimations();
        }
        if (mouse2 != null)
        {
            mouse2.PlayAnimations();
        }
    }
}
