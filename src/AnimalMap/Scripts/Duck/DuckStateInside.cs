/*
 * Runs the duck's behaviour inside. Each round, once the previous action has finished, it either
 * idles for a second or walks to a random free neighbouring waypoint, with even odds. Opening the
 * door ends the state, and interrupting it puts the duck back at the position it had in Awake.
 */
using UnityEngine;
using System.Collections;

public class DuckStateInside : DuckPigSceneState
{
	[SerializeField] private DuckDoor door;
	
	private Vector3 defaultPosition;
	
	protected override void Awake () 
	{
		base.Awake();
		door.OnDoorOpen += OnDoorOpen;
		EnterState = BehaveInside;
		
		defaultPosition = transform.position;
	}
	
	void OnDoorOpen()
	{
		StopState();
	}
	
	IEnumerator BehaveInside()
	{
		start = true;
		busy = false;
		
		while(start){

			while(busy) yield return null;
			busy = true;
			
			if(Random.Range(0.0f, 1.0f) > 0.5f){
				ShowIdle();
			}else{
				WalkAround();
			}
		}
	}
	
	void ShowIdle()
	{
		animator.CrossFade("idle_land", 0.1f);
		Invoke("OnAnimationFinish", 1.0f);
	}
	
	void WalkAround()
	{
		DuckWayPoint nextWayPoint;

		// With no current waypoint, a random inside point serves as both the current point and the
		// target, so MoveTo still leaves it marked in use.
		if(duck.currentWayPoint == null)
		{
			duck.currentWayPoint = wayPointManager.GetRandomWayPointIn();
			nextWayPoint = duck.currentWayPoint;
		}else{
			nextWayPoint = duck.currentWayPoint.GetNextWayPointRandomly(duck.lastWayPoint);
		}

		if(nextWayPoint != null){
			animator.CrossFade("walk", 0.1f);
			MoveTo(nextWayPoint, walkSpeed);
		}else{
			ShowIdle();
		}
	}
	
	public override void InterruptState ()
	{
		transform.position = defaultPosition;
		LeanTween.cancel(gameObject);
		
		if(IsInvoking("OnAnimationFinish")) CancelInvoke("OnAnimationFinish");
		StopAllCoroutines();
		
		Reset();
		base.InterruptState ();
	}
}
