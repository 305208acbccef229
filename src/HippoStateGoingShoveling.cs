using UnityEngine;
using System.Collections;

public class HippoStateGoingShoveling : HippoAnimalState
{            
    private void Awake()
    {
        base.Awake();

        EnterState = GoingShoveling;
    }

    private IEnumerator GoingShoveling()
    {
        canWave = false;

        // Going down ladder
        hippoModelAnimator.CrossFade("downladder", 0.2f);
        hippoPathAnimationSequence.AddOnceAnimation("HippoPathDownLadder", "OnHippoPathDownLadderFinished", 0.2f);
        hippoPathAnimationSequence.PlaySequence();

        while (hippoPathAnimationSequence.isRunning)
        {
            yield return null;
        }

        // Going to shoveling station
        canWave = true;

        hippoModelAnimator.CrossFade("walk", 0.2f);
        hippoPathAnimationSequence.AddOnceAnimation("HippoPathGotoShoveling", "OnHippoPathGotoShovelingFinished", 0.2f);
        hippoPathAnimationSequence.PlaySequence();

        while (hippoPathAnimationSequence.isRunning)
        {
            yield return null;
        }
        
        // OK
        StopWaveAtPanda();
        hasWaved = false;

        // Send finish event
        SendStateFinishEvent();
    }

    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();
        
        // Stop all animations
        hippoPathAnimator.speed = 0;
        hippoPathAnimationSequence.Pause();
        hippoModelAnimationSequence.Pause();

        // Play Waving animation
        hippoModelAnimator.CrossFade("idlewave", 0.05f);

        // Wait for 2 seconds and go back to walking
        Invoke("StopWaving", 2f);
    }

    private void StopWaving()
    {
        CancelInvoke("StopWaving");

        StopWaveAtPanda();

        hippoPathAnimationSequence.Resume(0.05f);
        hippoModelAnimationSequence.Resume(0.05f);
        hippoPathAnimator.speed = 1;
        hippoModelAnimator.CrossFade("walk", 0.05f);
    }
}
