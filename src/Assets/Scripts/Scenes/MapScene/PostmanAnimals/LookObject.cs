/*
 * Turns rotatingObject toward a target in LateUpdate, after the Animator has posed it, using a
 * four-state machine. StartLookAtTarget enters Looking. MaintainOrientation freezes the last
 * direction. StopLookingAtTarget blends back to the animated pose and then goes idle. Each frame
 * slerps from the stored lastLookingDirection, so the turn eases in rather than snapping.
 */
using UnityEngine;

public class LookObject : MonoBehaviour {

	private enum LookingState{
		Looking,
		MaintainOrientation,
		StoppingLooking,
		NotLooking
	};


	public Transform rotatingObject;
	public Transform headFrontDirection;
	public float rotationSpeed = 3;
	public float maximumAngle = 90;
	public bool isYAxelOnly;
	/// <summary>
	/// True only while in Looking with the target inside maximumAngle.
	/// </summary>
	public bool isWatchingTarget {get; private set;}

	private Transform target;
	private Vector3 lastLookingDirection;
	private LookingState lookingState = LookingState.NotLooking;
	private Vector3 mecanimOrientation;

	public void ManualStart(){
		Start ();
	}

	private void Start(){
		isWatchingTarget = false;
	}

	public void StartLookAtTarget(Transform aTarget){
		target = aTarget;
		// Seeds the slerp from the current facing so turning starts smoothly.
		lastLookingDirection = rotatingObject.forward;
		lookingState = LookingState.Looking;
	}

	public void MaintainOrientation(){
		if (lookingState == LookingState.Looking) {
			lookingState = LookingState.MaintainOrientation;
		}
	}

	/// <summary>
	/// No effect unless currently Looking or holding orientation.
	/// </summary>
	public void StopLookingAtTarget(){
		if (lookingState == LookingState.Looking || lookingState == LookingState.MaintainOrientation) {
			isWatchingTarget = false;
			lookingState = LookingState.StoppingLooking;
		}
	}

	public void ManualLateUpdate(){
		LateUpdate ();
	}

	private void LateUpdate(){
		// Captures the Animator's forward before any override. StoppingLooking uses it as the
		// blend target.
		mecanimOrientation = rotatingObject.forward;

		switch (lookingState) {

		case LookingState.Looking :
			// A null target throws here while in Looking.
			Vector3 lookingPosition = target.position;
			if (isYAxelOnly) {
				lookingPosition.y = headFrontDirection.position.y;
			}
			Vector3 toTargetDirection = lookingPosition - headFrontDirection.position;

			// The angle is measured in the horizontal plane only. For example, forward (0,0,1)
			// against target direction (1,0,1) gives 45°, inside the default 90°.
			Vector3 consideringFrontDir = new Vector3 (headFrontDirection.forward.x, 0, headFrontDirection.forward.z);
			Vector3 toTargetDirRef = new Vector3 (toTargetDirection.normalized.x, 0, toTargetDirection.normalized.z);
			float angle = Vector3.Angle (consideringFrontDir, toTargetDirRef);

			if (angle < maximumAngle) {
					// The factor is deltaTime × rotationSpeed. At 60 fps with speed 3 that is
					// 0.05, so each frame closes about 5% of the remaining angle.
					rotatingObject.forward = Vector3.Slerp (lastLookingDirection, toTargetDirection.normalized, Time.deltaTime * rotationSpeed);
					isWatchingTarget = true;
			} else {
				// Outside the cone, the object eases back to the head's front direction instead of
				// tracking.
				rotatingObject.forward = Vector3.Slerp (lastLookingDirection, headFrontDirection.forward, Time.deltaTime * rotationSpeed);
				isWatchingTarget = false;
			}

			lastLookingDirection = rotatingObject.forward;
			break;

		case LookingState.MaintainOrientation :
			rotatingObject.forward = lastLookingDirection;
			break;

		case LookingState.StoppingLooking :
			// Blending continues until within 0.001° of the animated pose, then the state goes
			// idle.
			if (Vector3.Angle (lastLookingDirection, mecanimOrientation) > 0.001f) {
				rotatingObject.forward = Vector3.Slerp (lastLookingDirection, mecanimOrientation, Time.deltaTime * rotationSpeed);
				isWatchingTarget = false;
			} else {
				lookingState = LookingState.NotLooking;
			}

			lastLookingDirection = rotatingObject.forward;
			break;

		case LookingState.NotLooking :
			break;

		default :
			break;
		}

	}
}
