/*
 * Pig state that walks the pig along a LeanTween path to the duck door while whistling every 5
 * seconds. It then plays a door-holding animation and closes the door, and the door's close event
 * ends the state. Whistling and duck sounds stop on pause and restart on resume if they still
 * apply.
 */
using UnityEngine;
using System.Collections;

public class PigStatePushDuck : PigAnimalState
{
	[SerializeField] DuckDoor door = null;
	
	[SerializeField] LeanTweenPath path = null;

	[SerializeField] float pushDuckTime;
	
	bool whisthling = false;

    bool duckShouldPlaySound = true;
	
	protected override void Awake()
	{
		base.Awake();

		EnterState = WalkToPushDuckBack;		
		// Subscribed in Awake and never removed here, so every close of this door calls
		// OnDoorClosed and sends the finish event.
		door.OnDoorClose += OnDoorClosed;
	}
	
	IEnumerator WalkToPushDuckBack()
	{
        duckShouldPlaySound = true;

		start = true;
		
		yield return null;
		
		WalkAlongPath();
	}
	
	void WalkAlongPath()
	{
        walking = true;

		pigAnimator.CrossFade("Walk", 0.1f, 0);
		
		LeanTweenParams p = new LeanTweenParams();
		p.onComplete = "OnWalkFinish";
		p.orientToPath = true;
		p.easeType = LeanTweenType.linear;
		
		LeanTween.move(gameObject, path.vec3, pushDuckTime, p.ToHash());
		
		whisthling = true;
		StartWistheling();
	}
	
	void StartWistheling()
	{
		Wisthling();
	}
	
	void StopWistheling()
	{
		CancelInvoke("Wisthling");
	}
	
	/// <summary>
	/// Reschedules itself every 5 seconds; StopWistheling ends the chain by cancelling it by name.
	/// </summary>
	void Wisthling()
	{
		SoundManager.PlayWithInspectorVolume("pigWhistling", "PigInMapSounds", false, 0.0f, 1.0f);
		Invoke("Wisthling", 5);
	}
	
	public override void PauseAnimations()
	{
		base.PauseAnimations();

		StopWistheling();

        door.StopDuckSound();
	}
	
	public override void PlayAnimations()
	{
		base.PlayAnimations();
		
		if(whisthling)
		{
			StartWistheling();
		}

        if(duckShouldPlaySound) door.PlayDuckSounds();
	}
	
	void OnWalkFinish()
	{
        walking = false;

		pigAnimator.CrossFade("WalkHoldDoor", 0.1f, 0);

		StopWistheling();

		whisthling = false;
		
		CloseDoor();
	}
	
	void CloseDoor()
	{
        // Cleared before closing so that a resume during the close does not restart the duck
        // sounds.
        duckShouldPlaySound = false;

		door.CloseDoor();
	}
	
	void OnDoorClosed()
	{
		start = false;

        duckShouldPlaySound = true;

		SendStateFinishEvent();
	}

    public override void InterruptState()
    {
        duckShouldPlaySound = true;
        whisthling = false;

        StopAllCoroutines();
        door.ResetDoors();

        Reset();

        base.InterruptState();
    }
	
}
