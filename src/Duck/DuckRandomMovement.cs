/*
 * Wanders a CharacterController between random points inside moveArea's bounds, picking a new
 * target every moveDensity seconds and easing speed and heading toward it. While the state is
 * Idle, Update does nothing; ChangeState sets both the state and the target speed. Each active
 * frame applies gravity, may retarget, steers, then makes one Move call whose collision flags
 * serve as the grounded test on the next frame.
 */
using UnityEngine;


[RequireComponent (typeof(CharacterController))]
public class DuckRandomMovement : MonoBehaviour {

public enum DuckStates{Idle, Walking, Evading, Running, Waiting}

[SerializeField]
private Collider moveArea;
[SerializeField]
private float moveDensity;
[SerializeField]
private bool startOnAwake = false;
[SerializeField]
private DuckStates duckState;

// Movement speed.
[SerializeField]
private float normalSpeed = 1;
[SerializeField]
private float accelerationSpeed = 1;
[SerializeField]
private float inAirControlAcceleration = 1;
[SerializeField]
private float turningSpeed = 1;
[SerializeField]
private float stopDistance = 1;
[SerializeField]
private float escapeSpeed = 1;


const float gravity = 20f;




private Vector3 moveDirection = Vector3.zero;
private Vector3 targetDirection = Vector3.zero;
private Vector3 targetPosition = Vector3.zero;
private Vector3 inAirVelocity = Vector3.zero;
private float verticalSpeed = 0;
private float moveSpeed = 0;
private bool isMoving;
private float timeWalkStarted = 0;
private float currentTargetSpeed;
private float timeLastUpdateDirection;
private CollisionFlags collisionFlags;
private CharacterController characterController;
private Vector3 movement;
private bool grounded;





void Awake (){
	
		moveDirection = transform.TransformDirection(Vector3.forward);
		characterController = GetComponent<CharacterController>();

		// Start idle on awake
		ChangeState(DuckStates.Idle);


		// Start moving
		if(startOnAwake){
			// Leaving Idle is what lets Update move the duck at all, and a first target is
			// assigned right away.
			ChangeState(DuckStates.Walking);
			AssignNewRandomTarget();
		}
}

void Update (){

		if (duckState != DuckStates.Idle){

		// Apply gravity
		ApplyGravity();
		CheckForDirectionChange();

		UpdateSmoothedMovement();

		movement = moveDirection * moveSpeed;
		movement.y = verticalSpeed;
		movement *= Time.deltaTime;
		
		// Move the controller
		collisionFlags = characterController.Move(movement);

		grounded = IsGrounded();
		// Only yaw is taken from moveDirection, keeping the duck upright, and air velocity is
		// cleared on landing.
		if ((grounded)){

		   Vector3 fw = Quaternion.LookRotation(moveDirection).eulerAngles;
		   fw.x = 0;
		   
		   transform.rotation = Quaternion.Euler(fw);


			inAirVelocity = Vector3.zero;


		}


		}

}


private void ApplyGravity (){ 
		
		if (IsGrounded()){
			verticalSpeed = 0.0f;
		}else{
			verticalSpeed -= gravity * Time.deltaTime;
		}
		

}



private void CheckForDirectionChange(){

// With moveDensity 3, a new target is chosen once three seconds have passed since the last one.
// timeLastUpdateDirection starts at 0, so the first change comes once game time exceeds
// moveDensity.
if (Time.time - moveDensity > timeLastUpdateDirection){

AssignNewRandomTarget();
timeLastUpdateDirection = Time.time;
}

}

private void UpdateSmoothedMovement (){
		bool wasMoving = isMoving;
		bool wasGrounded = IsGrounded();
		isMoving = moveSpeed > 0.01;
		

		// Is the controller grounded?
		if (wasGrounded){


		 targetDirection = (targetPosition - transform.position).normalized;


		  //ROTATE MOVEDIRECTION TO TARGET DIRECTION
		  if (targetDirection != Vector3.zero){

				// From near standstill, under 10% of normalSpeed, the heading snaps straight to
				// the target; otherwise it turns at turningSpeed degrees per second.
				if (moveSpeed < 0.1f * normalSpeed && wasGrounded){
						moveDirection = targetDirection.normalized;

				}else{
					moveDirection = Vector3.RotateTowards (moveDirection, targetDirection, (turningSpeed *Mathf.PI/180f) * Time.deltaTime,1000f);
				}
			}

		     // SPEED RAMPING

		   var distance = Vector3.Distance (transform.position, targetPosition);
		   // With stopDistance 1 and distance 0.4, the factor is 0.4, so speed heads toward 40% of
		   // currentTargetSpeed. The distance includes height, since targetPosition.y was fixed
		   // when the target was picked.
		   var rampTarget = 1f - Mathf.Clamp01((stopDistance - distance) / stopDistance)  ;
		   var ramTargetSpeed = currentTargetSpeed * rampTarget;

		   		   
		   // Pick speed modifier
		   moveSpeed = Mathf.Lerp(moveSpeed, ramTargetSpeed,accelerationSpeed * Time.deltaTime);

		} else {

		if (isMoving) inAirVelocity += targetDirection.normalized * Time.deltaTime * inAirControlAcceleration;
		
		}
		
	
}




void AssignNewRandomTarget(){

targetPosition = RandomPointInArea();
targetPosition.y = transform.position.y;

// In the editor, each new target also spawns a trigger cube named DuckTestCube at that point.
if (Application.isEditor){

GameObject testCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
testCube.transform.position = targetPosition;
testCube.transform.name = "DuckTestCube";
testCube.collider.isTrigger = true;
}

}


Vector3 RandomPointInArea(){
 
Vector3 bcenter = moveArea.bounds.center;
Vector3 bextents = moveArea.bounds.extents;

 float randomX = Random.Range(bcenter.x - bextents.x, bcenter.x + bextents.x);
 float randomZ = Random.Range(bcenter.z - bextents.z, bcenter.z + bextents.z);

 return new Vector3(randomX, 0 , randomZ);

}




void OnControllerColliderHit (ControllerColliderHit hit) {

		if (hit.moveDirection.y > 0.01) 
		return;
}


private float GetSpeed () {
return moveSpeed;
}

private bool IsGrounded () {
	bool iGrounded = (collisionFlags & CollisionFlags.CollidedBelow) != 0;
return iGrounded;
}

private Vector3 GetDirection (){
return moveDirection;
}
private bool IsMoving () {
return isMoving;
}




void OnTriggerEnter(Collider triggerer){

}





void ChangeState(DuckStates newState){

duckState = newState;

// Every state starts from normalSpeed; only Running switches to escapeSpeed.
currentTargetSpeed = normalSpeed;

	if (newState == DuckStates.Running){
		currentTargetSpeed = escapeSpeed;
	}

}
}
