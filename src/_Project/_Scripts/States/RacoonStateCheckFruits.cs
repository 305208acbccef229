/*
 * Racoon state that walks three path segments with a fruit check between each pair. Each step is
 * queued on the path or model AnimationSequence and awaited before the next one starts. A wave
 * pauses both sequences and the path animator, plays the wave and a greeting sound, and two
 * seconds later resumes them. It then cross-fades back to walking or checking fruit according to
 * isWalking.
 */
using UnityEngine;
using System.Collections;

public class RacoonStateCheckFruits : RacoonAnimalState 
{
    private bool isWalking = false;
	void Awake()
	{
		base.Awake();
		
		EnterState = GotoCheckFruit;
	}


	IEnumerator GotoCheckFruit()
	{
        canWave = true;
        isWalking = true;
        racoonModelAnimator.CrossFade("walk", 0.2f);
        racoonPathAnimationSequence.AddOnceAnimation("RacoonPathGoingCheckFruits1", "OnGoingCheckFruits1Finished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonPathAnimationSequence));
        
        isWalking = false;
        // isWalking being false selects checkfruit when a wave ends during this check.
        racoonModelAnimationSequence.AddOnceAnimation("checkfruit", "OnCheckFruitFinished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonModelAnimationSequence));
        
        isWalking = true;
        racoonModelAnimator.CrossFade("walk", 0.2f);
        racoonPathAnimationSequence.AddOnceAnimation("RacoonPathGoingCheckFruits2", "OnGoingCheckFruits2Finished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonPathAnimationSequence));
        
        isWalking = false;
        racoonModelAnimationSequence.AddOnceAnimation("checkfruit", "OnCheckFruitFinished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonModelAnimationSequence));
        
        isWalking = true;
        racoonModelAnimator.CrossFade("walk", 0.2f);
        racoonPathAnimationSequence.AddOnceAnimation("RacoonPathGoingCheckFruits3", "OnGoingCheckFruits3Finished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonPathAnimationSequence));
        
        // Cleared so the next entry into this state can wave again.
        hasWaved = false;
        SendStateFinishEvent();
        yield return null;
	}

    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();
        PauseAnimations();
        SoundManager.PlayWithInspectorVolume("racconVoiceHello",
            "RacconInMapSound", false, 0.0f, 1.0f);
        racoonModelAnimator.CrossFade("wave", 0.05f);
        // Cancelling first keeps only one StopWaving pending, so the wave lasts 2 seconds from the
        // latest trigger.
        CancelInvoke("StopWaving");
        Invoke("StopWaving", 2.0f);
    }
    void StopWaving()
    {
        StopWaveAtPanda();
        ResumeAnimations();
        racoonModelAnimator.CrossFade(isWalking ? "walk" : "checkfruit", 0.05f);
    }
    /// <summary>
    /// The model animator keeps its speed, so the wave cross-fade plays while the sequences and
    /// path are held.
    /// </summary>
    void PauseAnimations()
    {
        racoonPathAnimator.speed = 0;
        racoonPathAnimationSequence.Pause();
        racoonModelAnimationSequence.Pause();
    }
    void ResumeAnimations()
    {
        racoonPathAnimationSequence.Resume(0.05f);
        racoonModelAnimationSequence.Resume(0.05f);
        racoonPathAnimator.speed = 1;
    }
}
