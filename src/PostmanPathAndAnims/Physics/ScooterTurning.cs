using UnityEngine;

/// <summary>
/// Turns the scooter body toward a point each call, easing by a factor derived from the current
/// speed.
/// </summary>
public class ScooterTurning : MonoBehaviour {

	// Scooter transform
	[SerializeField]
	private Transform scooterBody;
	
	// Low and high speed turning factor
	[SerializeField]
	private float lowSpeedTurningSmooth = 5f;
	[SerializeField]
	private float highSpeedTurningSmooth = 2f;

	// Turning speed
	private float turningSpeed;

	// Looking direction
	private Vector3 lookDirection;

	// The rotation where the scooter has to look to
	private Quaternion lookRotation;

	// Scooter speed
	private float bikeSpeed;

	/// \brief	Turn the scooter toward a position
	/// \param	targetPosition
	///			The position the scooter has to look to
	public void RotateScooterToward(Vector3 targetPosition)
	{
		bikeSpeed = PandaPhysicManager.pandaPhysicManager.GetScooterSpeed();

		// The speed of turning is determined by the 
		// speed of the bike, and is usually slower when it's
		// faster
		turningSpeed = bikeSpeed / ScooterPhysicProperties.maxSpeed;
		turningSpeed = Mathf.Clamp(turningSpeed * highSpeedTurningSmooth, lowSpeedTurningSmooth, highSpeedTurningSmooth);

		// The scooter is turning toward this position
		lookDirection = targetPosition - scooterBody.position;
		lookRotation = Quaternion.LookRotation(lookDirection);
		lookRotation.x = scooterBody.rotation.x;
		lookRotation.z = scooterBody.rotation.z;

		// The smooth turning
		scooterBody.rotation = Quaternion.Lerp(scooterBody.rotation, lookRotation, turningSpeed * Time.deltaTime);
	}

}
