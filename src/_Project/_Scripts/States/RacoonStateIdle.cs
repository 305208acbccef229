/*
 * Racoon idle state: it loops the idle animation for a random 4 to 8 seconds, waits for the
 * sequence to stop running, then finishes. A wave pauses the sequences and path for two seconds
 * and then returns to idle.
 */
using UnityEngine;
using System.Collections;

public class RacoonStateIdle : RacoonAnimalState
{	
	void Awake()
	{
        base.Awake();
        // Adds Idle to EnterState with += rather than replacing it, so any handler set earlier
        // stays.
        EnterState += Idle;
	}
	
	void Update()
	{
	}
	
	IEnumerator Idle()
	{
        canWave = true;
        float randomDuration = Random.Range(4.0f, 8.0f);
        racoonModelAnimationSequence.AddLoopingAnimation("idle", 0.2f, randomDuration);
        racoonModelAnimationSequence.PlaySequence();
        while (racoonModelAnimationSequence.isRunning)
        {
            yield return null;
        }
        
        hasWaved = false;
        SendStateFinishEvent();
	}
    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();
        racoonPathAnimator.speed = 0;
        racoonPathAnimationSequence.Pause();
        racoonModelAnimationSequence.Pause();
        racoonModelAnimator.CrossFade("wave", 0.05f);
        Invoke("StopWaving", 2.0f);
    }
    void StopWaving()
    {
       CancelInvoke("StopWaving");
       StopWaveAtPanda();
       racoonPathAnimationSequence.Resume(0.05f);
       racoonModelAnimationSequence.Resume(0.05f);
       racoonPathAnimator.speed = 1;
       racoonModelAnimator.CrossFade("idle", 0.05f);
    }
}
