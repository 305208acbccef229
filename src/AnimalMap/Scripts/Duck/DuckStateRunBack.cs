/*
 * Sends the duck running back inside. After one frame it releases its waypoints, claims a free
 * random inside point, and follows an iTween path from its position through a random door point to
 * that point at speed 5. The state finishes when iTween calls OnRunBackComplete.
 */
using UnityEngine;
using System.Collections;

public class DuckStateRunBack : DuckPigSceneState 
{
	protected override void Awake () 
	{
		base.Awake();
		EnterState = RunBack;
	}
	
	IEnumerator RunBack()
	{
		yield return null;
		
		LeanTween.cancel(gameObject);
		
		if(duck.currentWayPoint != null) duck.currentWayPoint.InUse = false;
		if(duck.lastWayPoint != null) duck.lastWayPoint.InUse = false;
		duck.lastWayPoint = duck.currentWayPoint;
		
		// Draws random inside points until it finds one that is not in use.
		do{
			duck.currentWayPoint = wayPointManager.GetRandomWayPointIn();
		}while(duck.currentWayPoint.InUse);
		
		duck.currentWayPoint.InUse = true;
		
		Vector3 doorWayPoint = wayPointManager.GetRandomDoorWayPoint().transform.position;
		Vector3 inWayPoint = duck.currentWayPoint.transform.position;
		
		Vector3[] path = new Vector3[]{transform.position, doorWayPoint, inWayPoint};
		
		iTween.MoveTo(gameObject, iTween.Hash("speed", 5.0f, "path", path, "oncomplete", "OnRunBackComplete", "easetype", iTween.EaseType.linear, "orienttopath", true));
		animator.CrossFade("run", 0.1f);
	}
	
	void OnRunBackComplete()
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
