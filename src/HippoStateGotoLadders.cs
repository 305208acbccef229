using UnityEngine;
using System.Collections;

public class HippoStateGotoLadders : HippoAnimalState
{
    private void Awake()
    {
        base.Awake();

        EnterState = GotoLadders;
    }

    private IEnumerator GotoLadders()
    {
        // Going to ladders
        canWave = true;

        hippoModelAnimator.CrossFade("walk", 0.2f);
        hippoPathAnimationSequence.AddOnceAnimation("HippoPathGotoLadders", "OnGotoLadderFinished", 0.2f);
        hippoPathAnimationSequence.PlaySequence();

        while (hippoPathAnimationSequence.isRunning)
        {
            yield return null;
        }

        // At ladders
        canWave = false;

        hippoModelAnimator.CrossFade("upladder", 0.1f);
        hippoPathAnimationSequence.AddOnceAnimation("HippoPathUpLadder", "OnUpLadderFinished", 0.2f);
        hippoPathAnimationSequence.PlaySequence();

        while (hippoPathAnimationSequence.isRunning)
        {
            yield return null;
        }

        // OK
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
