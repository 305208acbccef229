/*
 * Produces an unnormalized steering vector toward a goal that bends away from a nearby panda; duck
 * must be assigned before EscapeUpdate is called.
 */
using UnityEngine;

public class DuckEscapeBehaviour : MonoBehaviour {


public Transform duck;


public float avoidenceMinAngle = 30f;
public float avoidenceDistance = 6f;
private float dot;
private float distance;

const float escapeDistance = 3f;

public Vector3 EscapeUpdate(Transform panda, Transform goal){


Vector3 dirToGoal = (goal.position - duck.position).normalized;
Vector3 dirToEnemy = (panda.position - duck.position).normalized;



distance = Vector3.Distance(panda.position, duck.position);
dot = Vector3.Dot(dirToGoal, dirToEnemy);

Vector3 moveDir = dirToGoal + dirToEnemy;

// A negative dot keeps the plain goal direction, as does a panda beyond avoidenceDistance;
// otherwise the goal direction is yawed by avoidenceMinAngle degrees.
if (dot < 0){
	moveDir = dirToGoal;
}else if(distance > avoidenceDistance){
	moveDir = dirToGoal;
}else{
	moveDir = Quaternion.Euler(0, avoidenceMinAngle, 0) * dirToGoal;
}



if (distance < escapeDistance){
	float r = Mathf.Clamp01(distance/escapeDistance);
	moveDir = -dirToEnemy + dirToGoal;
	moveDir = -dirToEnemy + r * (moveDir);
	
}

if (Application.isEditor){
 Debug.DrawRay(duck.position, moveDir.normalized * 10, Color.yellow, 0.1f);
}
return moveDir;



}



}
