/*
 * Base for the pig states. It fetches the pig's animators once in Awake, freezes or resumes them
 * together with the pig's LeanTween motion, and, while walking, interrupts the walk for a wave
 * toward the panda before returning to walking. The pig.paused flag is shared by every state on
 * the pig, so LeanTween is paused or resumed only when that flag changes.
 */
using UnityEngine;

public class PigAnimalState : AnimalState 
{

	 protected Animator pigAnimator = null;
	 protected Animator gameBoyAnimator = null;
	 protected Pig pig = null;

	 protected bool start = false;
	 protected bool paused = false;
     protected bool walking = false;
	 
	protected override void Awake()
	{
		base.Awake();
		
		pig = GetComponent<Pig>();
		pigAnimator = pig.PigAnimator;
		gameBoyAnimator = pig.GameBoyAnimator;
		
	}
	
	public override void PauseAnimations()
	{
		paused = true;
			
		pigAnimator.speed = 0;
		gameBoyAnimator.speed = 0;

        // The shared flag stops a second state on the same object from pausing LeanTween again.
        if (!pig.paused)
        {
            pig.paused = true;
            LeanTween.pause(gameObject);
        }
		
	}
	
	public override void PlayAnimations()
	{
		paused = false;
		
		Debug.Log("pig: resume " + this);
		pigAnimator.speed = 1;
		gameBoyAnimator.speed = 1;

        if (pig.paused)
        {
            pig.paused = false;
            LeanTween.resume(gameObject);
        }
		
	}
	
	public override void WaveAtPanda()
	{
        // Waving only interrupts a walk; a pig that is not moving along a path ignores the
        // request.
        if (!walking) return;

        if (!pig.paused)
        {
            pig.paused = true;
            LeanTween.pause(gameObject);
        }

        pigAnimator.CrossFade("StandWave", 0.1f, 0);
        pig.RotateTo(ZenleTixPostman.zenleTixPostman.pandaPosition);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Pig).animalStateMachine.HasWaved();
	}
	
	protected virtual void OnWaveFinish()
    {
        if (!walking) return;

        if (pig.paused)
        {
            pig.paused = false;
            LeanTween.resume(gameObject);
        }
 
        StopWaveAtPanda();
	}
	
	public override void StopWaveAtPanda()
	{
        if (!walking) return;

        if (pig.paused)
        {
            pig.paused = false;
            LeanTween.resume(gameObject);
        }

        pigAnimator.CrossFade("Walk", 0.1f, 0);
        pig.RotateBack();
	}

	public void Reset()
	{
		start = false;
		paused = false;
        walking = false;

		LeanTween.cancel(gameObject);
		pig.paused = false;
	}

}
