/*
 * Base for the duck's scene states, giving them a shared tween move and the start and busy flags
 * that their loops poll. MoveTo releases the previous waypoint, claims the target, and tweens
 * there at a constant pace, clearing busy through OnAnimationFinish on arrival. The idle-or-walk
 * loops wait on busy before they pick the next action. StopState releases both waypoints and
 * reports the state finished, while Reset also forgets them without reporting.
 */
using UnityEngine;

/// <summary>
/// Abstract duck and pig scene state.
/// </summary>
public class DuckPigSceneState : AnimalState 
{
	protected DuckWayPointManager wayPointManager;

	protected bool start;
	protected bool busy;
	
	protected Animator animator;
	protected float walkSpeed;
	protected float runSpeed;
	
	protected Duck duck;
	
	protected override void Awake () 
	{
		base.Awake();
		animator = GetComponentInChildren<Animator>();
		
		duck = GetComponent<Duck>();
		walkSpeed = duck.WalkSpeed;
		runSpeed = duck.RunSpeed;
		
		wayPointManager = duck.WayPointManager;
	}
	
	/// <summary>
	/// Moves to a given way point.
	/// </summary>
	/// <param name='wayPoint'>
	/// Way point.
	/// </param>
	/// <param name='speed'>
	/// Speed.
	/// </param>
	protected void MoveTo(DuckWayPoint wayPoint, float speed)
	{
		LeanTween.cancel(gameObject);
		
		// Requires a current waypoint, because its InUse flag is cleared here before it becomes
		// the last one.
		duck.lastWayPoint = duck.currentWayPoint;
		duck.lastWayPoint.InUse = false;
		
		duck.currentWayPoint = wayPoint;
		duck.currentWayPoint.InUse = true;
		
		float distance = Vector3.Distance(transform.position, duck.currentWayPoint.transform.position);
		
		// Distance over speed keeps the pace constant; for example, 6 units at walk speed 1 take 6
		// seconds.
		float duration = distance/speed;
		
		LeanTweenParams par = new LeanTweenParams();
		par.easeType = LeanTweenType.linear;
		par.onComplete = "OnAnimationFinish";
		par.orientToPath = true;
		
		LeanTween.move(gameObject, wayPoint.transform.position, duration, par.ToHash());
		
		// LookAt is applied only to read the target Euler angles, and the old rotation is restored
		// at once so the 0.3-second rotate tween turns the duck smoothly.
		Quaternion currentOrientation = transform.rotation;
		transform.LookAt(wayPoint.transform);
		
		Vector3 currentEuler = transform.eulerAngles;
		transform.rotation = currentOrientation;
		LeanTween.rotate(gameObject, currentEuler, 0.3f);
	}
	
	protected void OnAnimationFinish()
	{
		busy = false;
	}
	
	protected void StopState()
	{
		CancelInvoke("OnAnimationFinish");
		
		start = false;
		busy = false;
		
		if(duck.lastWayPoint != null) duck.lastWayPoint.InUse = false;
		if(duck.currentWayPoint != null) duck.currentWayPoint.InUse = false;
		
		LeanTween.cancel(gameObject);
		
		SendStateFinishEvent();		
	}
	
	public void Reset()
	{
		CancelInvoke("OnAnimationFinish");
		
		start = false;
		busy = false;
		
		if(duck.lastWayPoint != null){
			duck.lastWayPoint.InUse = false;
			duck.lastWayPoint = null;
		} 
		if(duck.currentWayPoint != null){
			duck.currentWayPoint.InUse = false;
			duck.currentWayPoint = null;
		} 
		
		LeanTween.cancel(gameObject);
	}
}
