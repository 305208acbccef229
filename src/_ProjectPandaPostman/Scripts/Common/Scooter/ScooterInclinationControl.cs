/*
 * Keeps a smoothed inclination angle toward the touched ground point; the physics manager, the
 * handlebar speed formula and the animation read it. The limit grows with speed while the easing
 * rate falls, so a fast scooter can incline further but gets there slowly. RotateToNormal eases
 * the angle back to zero at the rate returnSmooth.
 */
using UnityEngine;

public class ScooterInclinationControl : MonoBehaviour 
{
	[SerializeField]
	private float returnSmooth=1f;
	Vector3 upVector=Vector3.up;
	
	private float currentAngle;
	private float targetAngle;
	private float lerpSpeed;
	private float currentSpeed;
	private float inclinationLimit;
	
	private PandaPhysicManager pandaPhysicManager;
	private GroundDirectionControl groundDirectionControl;
	Transform myTransform;
	ScooterHandlebarControl scooterHandlebarControl;

	void Start () 
	{
		pandaPhysicManager=PandaPhysicManager.pandaPhysicManager;
		groundDirectionControl=GroundDirectionControl.groundDirectionControl;
		scooterHandlebarControl=GetComponent<ScooterHandlebarControl>();
		
		myTransform=transform;
	}
	
	public void UpdateRotation()
	{	
		targetAngle		       = GetRelativeAngleToTarget(groundDirectionControl.positionTouched);
		
		currentSpeed           =  pandaPhysicManager.GetScooterSpeed();
		
		inclinationLimit       =  ScooterPhysicProperties.InclinationLimit(currentSpeed);
		
		// At 4 m/s the limit is 20, so a target of -45 becomes -20.
		targetAngle            =  Mathf.Clamp(targetAngle,-inclinationLimit,inclinationLimit);
		
		lerpSpeed		       = ScooterPhysicProperties.InclinationSpeed(currentSpeed);
		
		// At 10 m/s or more, InclinationSpeed is zero or negative, and Mathf.Lerp clamps that to
		// 0, so the angle stops moving toward the target.
		currentAngle 	       = Mathf.Lerp(currentAngle,targetAngle,lerpSpeed*Time.deltaTime);
			
	}
	
	public void RotateToNormal()
	{
		currentAngle 		  = Mathf.Lerp(currentAngle,0,returnSmooth*Time.deltaTime);
	}
	
	Vector3 referenceForward;
	Vector3 referenceRight;
	Vector3 newDirection;
	float angle;
	float sign;
	float finalAngle;
	
	public float InclinationAngle()
	{
		return currentAngle;
	}
	
	public void ResetRotation()
	{
		currentAngle=0f;
	}
	
	private float GetRelativeAngleToTarget(Vector3 targetPosition)
	{
		referenceForward		=	myTransform.forward;
		// Uses world up rather than the scooter's up, so the sign follows the horizontal left or
		// right side even on a slope.
		referenceRight		    =   Vector3.Cross(upVector, referenceForward);
		newDirection			=	targetPosition-myTransform.position;
		angle					=	Vector3.Angle(newDirection,referenceForward);
		sign					=	Mathf.Sign (Vector3.Dot (newDirection, referenceRight));
		finalAngle				=	sign*angle;
		
		return finalAngle;
	}
}
