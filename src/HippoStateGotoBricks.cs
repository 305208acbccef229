using UnityEngine;
using System.Collections;

public class HippoStateGotoBricks : HippoAnimalState
{
    private void Awake()
    {
        base.Awake();

        EnterState = GotoBricks;
    }

    private IEnumerator GotoBricks()
    {
        canWave = true;

        hippoModelAnimator.CrossFade("walk", 0.1f);
        hippoPathAnimationSequence.AddOnceAnimation("HippoPathGotoBricks", "OnHippoPathGotoBricksFinished", 0.1f);
        hippoPathAnimationSequence.PlaySequence();

        while (hippoPathAnimationSequence.isRunning)
        {
            yield return null;
        }

        // OK
        hasWaved = false;
        StopWaveAtPanda();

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
