/*
 * Keeps a smoothed handlebar angle that turns toward the touched ground point, which the physics
 * manager reads and passes to the animation. UpdateRotation clamps the signed target to a limit
 * that narrows with speed and eases toward it faster when the scooter is less inclined.
 * RotateToNormal eases the angle back to zero.
 */
using UnityEngine;

public class ScooterHandlebarControl : MonoBehaviour 
{
	private float currentAngle;
	private float targetAngle;
	private float rollbackSmooth=20f;
	private float lerpSpeed;
	private float currentSpeed;
	private float handbarRotationLimit;
	
	Transform myTransform;
	ScooterInclinationControl scooterInclinationControl;
	private GroundDirectionControl groundDirectionControl;
	private PandaPhysicManager pandaPhysicManager;
	
	void Start () 
	{
		pandaPhysicManager=PandaPhysicManager.pandaPhysicManager;
		groundDirectionControl=GroundDirectionControl.groundDirectionControl;
		scooterInclinationControl=GetComponent<ScooterInclinationControl>();
		
		myTransform=transform;
	}
	
	public void UpdateRotation()
	{	
		currentSpeed=pandaPhysicManager.GetScooterSpeed();
		
		targetAngle			  =	GetRelativeAngleToTarget(groundDirectionControl.positionTouched);
		
		handbarRotationLimit  =	ScooterPhysicProperties.HandbarRotationLimit(currentSpeed);	
		
		// At 5 m/s the limit is 30, so a target of 70 becomes 30.
		targetAngle 		  = Mathf.Clamp(targetAngle,-handbarRotationLimit,handbarRotationLimit);
		
		lerpSpeed			  = ScooterPhysicProperties.HandbarRotationSpeed(scooterInclinationControl.InclinationAngle());
		
		currentAngle          = Mathf.Lerp(currentAngle,targetAngle,lerpSpeed*Time.deltaTime);
	}
	
	public void RotateToNormal()
	{
		// The factor is rollbackSmooth 20 times deltaTime; at 60 fps that removes about a third of
		// the remaining angle each frame.
		currentAngle 		  = Mathf.Lerp(currentAngle,0,rollbackSmooth*Time.deltaTime);
	}
	
	Vector3 referenceForward;
	Vector3 referenceRight;
	Vector3 newDirection;
	float angle;
	float sign;
	float finalAngle;
	
	public float GetCurrentAngle()
	{
		return currentAngle;
	} 
	
	public void ResetRotation()
	{
		currentAngle=0f;
	}
	public float GetRelativeAngle(Vector3 point)
	{
		return GetRelativeAngleToTarget(point);
	}
	/// <summary>
	/// Cross(up, forward) is the scooter's right, so a target on the right gives a positive angle
	/// and one on the left a negative angle. The angle is measured in 3D, so height difference adds
	/// to it.
	/// </summary>
	private float GetRelativeAngleToTarget(Vector3 targetPosition)
	{
		referenceForward		=	myTransform.forward;
		referenceRight		    =   Vector3.Cross(Vector3.up, referenceForward);
		newDirection			=	targetPosition-myTransform.position;
		angle					=	Vector3.Angle(newDirection,referenceForward);
		sign					=	Mathf.Sign (Vector3.Dot (newDirection, referenceRight));
		finalAngle				=	sign*angle;
		
		return finalAngle;
	}
}
