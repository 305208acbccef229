/*
 * Drives a CharacterController toward a target position or along a direction, easing speed and
 * turning gradually, applying gravity and raising OnArrivedTarget near the target. Nothing moves
 * until Toggle(true) sets isEnabled. Callers pick a mode with ChangeMovementMode and feed targets
 * through MoveTo, SetTarget or MoveToDirection. Each Update runs gravity, then the smoothed
 * steering, then one Move call whose collision flags serve as the grounded test on the next frame.
 */
using UnityEngine;

[RequireComponent (typeof(CharacterController))]
public class DuckMove : MonoBehaviour {
public float stopDistance = 1.0f; 


public enum DukcMovementMode{MoveToPosition, MoveToDirection}

//Variables
const float GRAVITY = 20f;

private DuckMove.DukcMovementMode movementMode;
public delegate void DuckMoveEvents();
public event DuckMoveEvents OnArrivedTarget;
private Vector3 moveDirection = Vector3.zero;
private Vector3 targetDirection = Vector3.zero;
private Vector3 targetPosition = Vector3.zero;
private float verticalSpeed = 0f;
private float moveSpeed = 0f;
private CollisionFlags collisionFlags;
private bool useGravity = true;
private CharacterController characterController;

private float targetSpeed;
private float turnSpeed;
private float accelerationSpeed;

private bool isMoving;
private bool isEnabled;

private Transform myTransform;
private Vector3 movement;
private bool grounded;
private Vector3 duckPosition;



void Awake (){	
		moveDirection = Vector3.zero;
		myTransform = transform;
		movementMode = DuckMove.DukcMovementMode.MoveToPosition;
		characterController = GetComponent<CharacterController>();
}

void Update (){
 if (isEnabled){
		// ApplyGravity reads the flags from the previous Move, so vertical speed is reset only
		// after a frame that ended touching ground.
		if (useGravity){ApplyGravity();};
		
		UpdateSmoothedMovement();

		movement = moveDirection * moveSpeed;
		movement.y = verticalSpeed;
		movement *= Time.deltaTime;

		collisionFlags = characterController.Move(movement);

		grounded = IsGrounded();

		// Only yaw is copied from moveDirection, with pitch zeroed, so the duck stays upright even
		// when the direction has a vertical part.
		if ((grounded || !useGravity)){



		   Vector3 fw = Quaternion.LookRotation(moveDirection).eulerAngles;
		   fw.x = 0;	
		   transform.rotation = Quaternion.Euler(fw);

		}


		
	}
}

//Methods
public void ChangeMovementMode(DuckMove.DukcMovementMode newMode){

		movementMode = newMode;


}

public void Toggle(bool toggle){
	isEnabled = toggle;
}


public void ToggleGravity(bool toggle){

		// With gravity off, ApplyGravity no longer runs, so verticalSpeed stays at 0.1 and the
		// duck rises 0.1 units per second.
		if (!toggle){
				verticalSpeed = 0.1f;
		}

		useGravity = toggle;
}


public void MoveTo(Vector3 newTargetPos, float _targetSpeed, float _turnSpeed, float _accelerationSpeed){

		targetPosition = newTargetPos;
		// The target is flattened to the duck's current height so the steering direction stays
		// horizontal; SetTarget keeps whatever height it is given.
		targetPosition.y = transform.position.y;
		targetSpeed = _targetSpeed;
		turnSpeed = _turnSpeed;
		accelerationSpeed = _accelerationSpeed;

}
public void SetTarget(Vector3 position){
	targetPosition = position;
}

public void MoveToDirection(Vector3 newDirection, float _targetSpeed, float _turnSpeed, float _accelerationSpeed){

		
		targetDirection = newDirection;
		targetSpeed = _targetSpeed;
		turnSpeed = _turnSpeed;
		accelerationSpeed = _accelerationSpeed;
}


public void ResetMove(){


	targetPosition = Vector3.zero;
	moveSpeed = 0;
	targetSpeed = 0;


}


public Vector3 GetPosition(){
	return myTransform.position;
}

private void ApplyGravity (){ 

		if (IsGrounded()){
			verticalSpeed = 0f;
		}else{
			verticalSpeed -= GRAVITY * Time.deltaTime;
		} 
}

private void UpdateSmoothedMovement (){
		bool wasMoving = isMoving;
		// Steering and speed change only after a grounded frame or with gravity off; in the air
		// both keep their last values.
		bool wasGrounded = IsGrounded();
		isMoving = moveSpeed > 0.01;


		// Is the controller grounded?
		if (wasGrounded || !useGravity){

		  duckPosition = GetPosition();

		  //update direction if duck is in moveToPosition Mode
		  if (movementMode == DuckMove.DukcMovementMode.MoveToPosition){
		  		targetDirection = (targetPosition - duckPosition).normalized;
		  }

		  //ROTATE MOVEDIRECTION TO TARGET DIRECTION
		  if (targetDirection != Vector3.zero){


  				// turnSpeed is in degrees per second, converted to radians. Below 20% of target
  				// speed the rate doubles, so a turnSpeed of 90 becomes π radians per second and a
  				// slow duck can swing around before it speeds up.
  				if (moveSpeed < 0.2f * targetSpeed){
					moveDirection = Vector3.RotateTowards (moveDirection, targetDirection, ( (turnSpeed*2f)*Mathf.PI/180f) * Time.deltaTime,1000f);

				}else{
					moveDirection = Vector3.RotateTowards (moveDirection, targetDirection, ((turnSpeed)*Mathf.PI/180f) * Time.deltaTime,1000f);
				}
		  }

		     // SPEED RAMPING

		   Vector3 newTargetPosition = new Vector3(targetPosition.x, duckPosition.y, targetPosition.z);

		   var distance = Vector3.Distance (duckPosition, newTargetPosition);
		   // Speed ramps down inside stopDistance: with stopDistance 1 and distance 0.25, the
		   // clamp gives 0.75 and the ramp gives 0.25, so the duck aims for a quarter of
		   // targetSpeed. At or beyond stopDistance the factor is 1. Below 0.1 units,
		   // OnArrivedTarget fires on every such frame.
		   var rampTarget = 1f - Mathf.Clamp01((stopDistance - distance) / stopDistance)  ;
		   var ramTargetSpeed = targetSpeed * rampTarget;

		   //Dettect Target Arrival and send event
		   if (distance < 0.1f && OnArrivedTarget != null){ OnArrivedTarget();}



		   // Pick speed modifier
		   moveSpeed = Mathf.Lerp(moveSpeed, ramTargetSpeed,accelerationSpeed * Time.deltaTime);

		} 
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

}
