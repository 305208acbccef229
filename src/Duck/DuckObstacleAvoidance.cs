using UnityEngine;
using System.Collections.Generic;

public class DuckObstacleAvoidance : MonoBehaviour {

private DuckAvoidanceCollider avoidanceCollider;
private Transform myTransform;
private List<Transform> enemiesNearby;
private float radius;
private float escapeDistancePercent = 0.5f;

// Use this for initialization
void Start (){
	avoidanceCollider = GetComponentInChildren<DuckAvoidanceCollider>();
	// GetComponentInChildren also checks this object, so the first SphereCollider found sets the
	// radius.
	radius = GetComponentInChildren<SphereCollider>().radius;
	myTransform = transform;
}

public bool HasObstaclesInside(){

	return avoidanceCollider.GetObjestInside().Count > 0;

}

private Vector3 dirToEnemy;
private Vector3 dirToGoal;
private Vector3 moveDir;


/// <summary>
/// Returns a normalized direction: straight at the target when nothing is inside, otherwise a steer
/// or flee from the nearest tracked object.
/// </summary>
public Vector3 GetDirection(Vector3 targetPosition){


	dirToGoal = (targetPosition - myTransform.position).normalized;
	DrawDebugRay(myTransform.position, dirToGoal * 5, Color.green, 0.1f);

	moveDir = dirToGoal;
	


if (HasObstaclesInside()){

	// get most near obstacle direction
	enemiesNearby = avoidanceCollider.GetObjestInside();
	
	Transform enemy = MostNearEnemy(myTransform.position, enemiesNearby);


	Vector3 enemyPosition = enemy.position;

	// when enemy is builded, avoidance collider will spawn on panda,
	// and consider panda as enemy, but real avoidance collider will not move on the object
	// so when a panda is detected, we avoid the panda spawned avoidancecollider
	// centered on panda when duck enemy is nuilded, so ducks dont runaway from pandas physic
	if (enemy.tag == "Player"){enemyPosition = PandaPhysicManager.pandaPhysicManager.transform.position; }

	dirToEnemy = (enemyPosition - myTransform.position).normalized;
	DrawDebugRay(myTransform.position, dirToEnemy * 5, Color.red, 0.1f);
	
	
	// get current enemy distance ( to calculate escapedistancePercent )
	float enemyDistance = Vector3.Distance (myTransform.position, enemyPosition);
	
	// our escape dristance percent ( if distance / radius < escpaDistancePercent, we reverse direction )
	float d = enemyDistance / radius;
	
	// The threshold is a fraction of the collider radius. With radius 4 and the enemy at 1.5, d is
	// 0.375, so the duck flees straight away.
	if (d < escapeDistancePercent) {
	
	moveDir = -dirToEnemy;
	
	} else {
		
		// check if enemy is on target way
		if (dirToGoal == dirToEnemy){
			moveDir = Quaternion.Euler(0, 90, 0) * dirToGoal;
		}else{
			moveDir = (dirToGoal - dirToEnemy).normalized;
		}
		
	}



}


DrawDebugRay(myTransform.position, moveDir * 10, Color.yellow, 0.1f);

return moveDir;
}


// returns the most near tranform (usually an enemy / player) relative to target position
private Transform MostNearEnemy(Vector3 position, List<Transform> enemyList){
	
float d = 1000;	
Transform enemy = null;

foreach (Transform t in enemyList){
	// Distance is taken from this object, not from the position argument. Entries 1000 or more
	// away are skipped, so the result can be null.
	float enemyDistance = Vector3.Distance (myTransform.position, t.position);
	
	if (enemyDistance < d){
		enemy = t;
		d = enemyDistance;
	}
}

return enemy;
}



private void DrawDebugRay(Vector3 start, Vector3 dir, Color color, float duration){

// dir is a copy, so lifting its Y by one only changes the drawn ray.
dir.y ++;
Debug.DrawRay(start, dir, color, duration);
}




}
