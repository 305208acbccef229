/*
 * Pig's game-playing state. On entry it places the pig at its sit point, plays the pick-up
 * animation and schedules the duck door to open after a random delay; a second random delay later
 * the pig is surprised. Animation events drive the rest: after the pick-up and after each game
 * loop, the pig picks one of two random play animations until it is surprised. The end of the
 * surprise animation finishes the state. Pausing records which delayed call was pending so
 * resuming can schedule it again.
 */
using UnityEngine;
using System.Collections;

public class PigStatePlayGame : PigAnimalState
{
	[SerializeField] float minOpenDoorTime;
	[SerializeField] float maxOpenDoorTime;

	[SerializeField] DuckDoor door = null;

	[SerializeField] Transform sitPosition = null;

	bool surprise = false;
    bool duckShouldPlaySound = false;

    [SerializeField] float minSurpriseTime;
    [SerializeField] float maxSurpriseTime;

    string functionInvoked = string.Empty;
	
	protected override void Awake()
	{
		base.Awake();

		EnterState = PlayGame;
	}
	
	IEnumerator PlayGame()
	{
        duckShouldPlaySound = false;

		start = true;
		
		ResetPigPosition();

		surprise = false;
		
		PickUpGameBoy();

        float openDoorTime = Random.Range(minOpenDoorTime, maxOpenDoorTime);
		Invoke("OpenDoor", openDoorTime);
		
		yield return null;
	}
	
	void ResetPigPosition()
	{
		transform.position = sitPosition.transform.position;
		transform.rotation = sitPosition.rotation;

		gameBoyAnimator.Play("OnGround");
	}
	
	void PickUpGameBoy()
	{
		pigAnimator.CrossFade("PickUpGameBoy", 0.1f, 0);
		gameBoyAnimator.CrossFade("PickUp", 0.0f, 0);
	}
	
	void OnPickUpGameBoyFinish()
	{
		if(!surprise)
		{
			PlayGameBoy();
		}
	}
	
	void PlayGameBoy()
	{
		// Random.Range with integer bounds excludes the upper bound, so randomPlay is 1 or 2,
		// picking for example PlayGameBoy1 together with Play1.
		int randomPlay = Random.Range(1, 3);

        SoundManager.PlayWithInspectorVolume("pigPlayingGame", "PigInMapSounds", false, 0.0f, 1.0f);

		pigAnimator.CrossFade("PlayGameBoy" + randomPlay, 0.1f, 0);
		gameBoyAnimator.CrossFade("Play" + randomPlay, 0.1f, 0);
	}
	
	void OnPlayGameBoyFinish()
	{
		if(!surprise)
		{
			PlayGameBoy();
		}
	}
	
	void OpenDoor()
	{
		door.OpenDoor();

        duckShouldPlaySound = true;

        float surpriseTime = Random.Range(minSurpriseTime, maxSurpriseTime);
        Invoke("Surprise", surpriseTime);
	}
	
	void Surprise()
	{
		surprise = true;

        SoundManager.PlayWithInspectorVolume("pigVoiceHuh", "PigInMapSounds", false, 0.0f, 1.0f);
		
		pigAnimator.CrossFade("JumpUpAngry", 0.1f, 0);
		gameBoyAnimator.CrossFade("Fall", 0.1f, 0);
	}

	void OnSurpriseFinish()
	{
		WalkToPushDuck();
	}
	
	void WalkToPushDuck()
	{
		start = false;
		SendStateFinishEvent();
	}
	
	public override void WaveAtPanda()
	{
		AnimalMapScenes.GetAnimalFromType(AnimalType.Pig).animalStateMachine.HasWaved();
	}
	
	public override void StopWaveAtPanda()
	{
		
	}



    public override void PauseAnimations()
    {
        base.PauseAnimations();

        // At most one of OpenDoor or Surprise is pending at a time, since OpenDoor itself
        // schedules Surprise.
        if (IsInvoking("OpenDoor"))
        {
            functionInvoked = "OpenDoor";
        }
        else if (IsInvoking("Surprise"))
        {
            functionInvoked = "Surprise";
        }
        else
        {
            functionInvoked = string.Empty;
        }

        CancelInvoke();

        door.StopDuckSound();
    }

    public override void PlayAnimations()
    {
        base.PlayAnimations();

        // The rescheduled call uses the minimum delay, not the remaining time; for example, with
        // minOpenDoorTime 3 the door opens 3 seconds after resuming.
        if (functionInvoked == "OpenDoor")
        {
            Invoke(functionInvoked, minOpenDoorTime);
        }
        else if (functionInvoked == "Surprise")
        {
            Invoke(functionInvoked, minSurpriseTime);
        }

        // The duck sound resumes only once the door has opened in this run.
        if (duckShouldPlaySound) door.PlayDuckSounds();

    }

    public override void InterruptState()
    {
        StopAllCoroutines();
        LeanTween.cancel(gameObject);

        door.ResetDoors();

        Reset();
	
		base.InterruptState();
    }

}
