/*
 * Runs the duck's idle-or-walk loop outside, with each action clearing busy when it is done. The
 * state ends when a collider whose rigidbody carries a Pig component enters the trigger while the
 * loop is running.
 */
using UnityEngine;
using System.Collections;

public class DuckStateOutside : DuckPigSceneState
{
	protected override void Awake () 
	{
		base.Awake();
		EnterState = BehaveOutSide;
	}
	
	IEnumerator BehaveOutSide()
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
		// This never picks the waypoint just left. It returns null when every other neighbour is
		// in use, and the duck then idles instead.
		DuckWayPoint nextWayPoint = duck.currentWayPoint.GetNextWayPointRandomly(duck.lastWayPoint);
		
		if(nextWayPoint != null){
			animator.CrossFade("walk", 0.1f);
			MoveTo(nextWayPoint, walkSpeed);
		}else{
			ShowIdle();
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(start && collider.rigidbody != null && collider.rigidbody.GetComponent<Pig>() != null){
			StopState();
		}
	}
	
	public override void InterruptState ()
	{
		LeanTween.cancel(gameObject);
		
		if(IsInvoking("OnAnimationFinish")) CancelInvoke("OnAnimationFinish");
		StopAllCoroutines();
		
		Reset();
		base.InterruptState ();
	}
}
