/*
 * Idle state that ends by event rather than when its coroutine returns. The cat loops its standing
 * idle for a random 4–8 seconds while waving is allowed, then blocks waving and starts mouse1's
 * run to the table. The state finishes only when mouse1 raises its cake-eating event. A wave
 * pauses the sequences for two seconds, then crossfades back to standing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatStateIdle : CatAnimalState
{
    bool isWaving;
    Vector3 startPosition;
    Quaternion startRotation;

    protected override void Awake()
    {
        base.Awake();
        // Subscribed once per instance in Awake, so the event ends this state whenever mouse1
        // raises it.
        mouse1.OnMouse1EatingCake += OnMouse1EatingCake;
        EnterState = PlayIdle;
    }

    IEnumerator PlayIdle()
    {
        canWave = true;
        float randomDuration = Random.Range(4f, 8f);
        catModelAnimationSequence.AddLoopingAnimation("standile", 0.2f, randomDuration);
        catModelAnimationSequence.PlaySequence();

        while(catModelAnimationSequence.isRunning)
        {
            yield return null;
        }
        canWave = false;
        PlayMouse1ComeOut();
        // Keeps the cat standing after its timed loop ends while the mouse runs; the coroutine
        // then returns without finishing the state.
        catModelAnimator.CrossFade("standile", 0.2f);
        yield return null;
    }

    void PlayMouse1ComeOut()
    {
        StartCoroutine(mouse1.PlayMouse1RunTable());
    }

    void OnMouse1EatingCake()
    {
        EndState();
    }

    void EndState()
    {
        StopWaveAtPanda();
        hasWaved = false;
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
