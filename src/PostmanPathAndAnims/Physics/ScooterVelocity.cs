using UnityEngine;

/// <summary>
/// Drives the rigidbody velocity directly by easing it each frame; only AddSingleForce goes through
/// forces.
/// </summary>
public class ScooterVelocity : MonoBehaviour {
	
	// Acceleration factor
	[SerializeField]
	private float acceleration;
	
	// Break factor
	[SerializeField]
	private float breakSmooth;

	// Scooter rigidbody
	private Rigidbody myRigidbody;
	
	// Local scooter transform
	private Transform myTransform;

	// Variable to check if it is initialized
	private bool initialized;

	/// \brief	Initializes the script
	public void Initialize()
	{
		// Only the first call caches the references, so repeated calls are harmless. Every other
		// method expects this to have run, since myRigidbody is null until then.
		if(!initialized)
		{
			myRigidbody = rigidbody;
			myTransform = transform;
			initialized = true;
		}
	}

	/// \brief	Updates the velocity toward the scooter's forward direction
	/// \param	touchPosition
	///			position of touched point, not used
	/// \param	currentSpeed 
	///			not used
	public void UpdateVelocity(Vector3 touchPosition, float currentSpeed)
	{

		// All three axes are eased toward forward times max speed, so vertical velocity follows
		// the body's tilt too.
		myRigidbody.velocity = Vector3.Lerp(myRigidbody.velocity, myTransform.forward * ScooterPhysicProperties.maxSpeed, Time.deltaTime * acceleration);
	}
	
	/// \brief	Decreases scooter velocity to 0
	public void DecreaseVelocity()
	{
		myRigidbody.velocity = Vector3.Lerp(myRigidbody.velocity, Vector3.zero, Time.deltaTime * breakSmooth);
	}
	
	/// \brief	Adds a single force
	public void AddSingleForce(Vector3 force, ForceMode forceMode)
	{
		// The force is applied in the scooter's local space.
		myRigidbody.AddRelativeForce(force, forceMode);
	}
	
	/// \brief	Resets the velocity of the scooter to 0
	public void ResetVelocity()
	{
		myRigidbody.velocity = Vector3.zero;
	}
}
