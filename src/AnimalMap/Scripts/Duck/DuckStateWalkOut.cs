/*
 * Walks the duck out. After one frame it releases its waypoints, claims a free random outside
 * point, and follows an iTween path through a random door point to it at a random speed from 1.5
 * to 1.8. The state finishes when iTween calls OnWalkOutComplete.
 */
using UnityEngine;
using System.Collections;

public class DuckStateWalkOut : DuckPigSceneState 
{
	protected override void Awake () 
	{
		base.Awake();
		EnterState = WalkOut;
	}
	
	IEnumerator WalkOut()
	{
		yield return null;
		
		LeanTween.cancel(gameObject);
		
		if(duck.currentWayPoint != null) duck.currentWayPoint.InUse = false;
		if(duck.lastWayPoint != null) duck.lastWayPoint.InUse = false;
		duck.lastWayPoint = duck.currentWayPoint;
		
		do{
			duck.currentWayPoint = wayPointManager.GetRandomWayPointOut();
		}while(duck.currentWayPoint.InUse);
		
		duck.currentWayPoint.InUse = true;
		
		Vector3 doorWayPoint = wayPointManager.GetRandomDoorWayPoint().transform.position;
		Vector3 outWayPoint = duck.currentWayPoint.transform.position;
		
		// The midpoint between the door and the target adds an extra path point; with the door at
		// (0,0,0) and the target at (4,0,2), it is (2,0,1).
		Vector3[] path = new Vector3[]{transform.position, doorWayPoint, (doorWayPoint + outWayPoint)/2.0f, outWayPoint};
		
		iTween.MoveTo(gameObject, iTween.Hash("speed", Random.Range(1.5f, 1.8f), "path", path, "oncomplete", "OnWalkOutComplete", "easetype", iTween.EaseType.linear, "orienttopath", true));
		animator.CrossFade("walk", 0.1f);
	}
	
	void OnWalkOutComplete()
	{
		SendStateFinishEvent();
	}
	
	public override void InterruptState ()
	{
		LeanTween.cancel(gameObject);
		iTween.Stop(gameObject);
		StopAllCoroutines();
		
		Reset();
		base.InterruptState ();
	}
}
