using UnityEngine;

/// <summary>
/// Decides on each SkiddingUpdate call whether the scooter starts, keeps or stops skidding, and
/// forwards that to SkidMarkCreator and listeners.
/// </summary>
public class SkidmarkTrigger : MonoBehaviour {

	public Transform pandaScooter;
	public SkidMarkCreator skidmarkCreator;

	private enum SkiddingStates
	{
		None = 0,
		Skidding = 1,
	}

	private SkiddingStates state;
	private GroundTypeEnum groundType;
	private PandaPhysicManager pandaPhysicManager;

	public float minAngleToSkid = 25f;
	public float minSpeedToSkid = 5f;

	private bool enoughRotation;
	private bool enoughSpeed;
	private bool scooterOnGround;

	private GroundTypeEnum newSkidType;
	

	public delegate void SkidmarkTriggerEvents();
	public event SkidmarkTriggerEvents OnStopSkidding;
	public event SkidmarkTriggerEvents OnStartSkidding;

	private Vector3 referenceRight;
	private Vector3 newDirection;
	private float angle;
	private float sign;
	private float finalAngle;


	void Start() 
	{
		pandaPhysicManager = GetComponent<PandaPhysicManager>();
		state = SkidmarkTrigger.SkiddingStates.None;
	}

	void Update () 
	{
	}

	void OnTriggerEnter(Collider collider)
	{
	}
	
	void OnTriggerExit(Collider collider)
	{
	}
	
	/// \brief	Handles the skidding of the scooter realtime
	/// \param	touchPosition
	///			Actual touch position
	public void SkiddingUpdate(Vector3 touchPosition)
	{
		// The scooter can skid if it has enough speed (getting it from physics class)...
		enoughRotation = Mathf.Abs(pandaPhysicManager.GetInclinationAngle()) > minAngleToSkid;
		// To start skidding, the inclination must exceed minAngleToSkid, the speed must exceed
		// minSpeedToSkid and the bike must be on the ground, all at once.
		enoughSpeed = pandaPhysicManager.GetScooterSpeed() > minSpeedToSkid;
		scooterOnGround = pandaPhysicManager.IsBikeOnGround();
		
		// Depending on the state the bike is in
		switch(state)
		{
		// The bike is not skidding
		case SkiddingStates.None:
			if(enoughRotation && enoughSpeed && scooterOnGround)
			{
				// Get the type of skid mark we will show depending on the surface we're in
				groundType = ScooterGroundReader.groundRayHitData.groundType;
				
				// If there's no ground, do not start the skidding
				if	(groundType != GroundTypeEnum.None)
				{
					StartSkidding();
				}
			}
			break;

		// The bike is skidding
		case SkiddingStates.Skidding:
			// Once skidding, the speed only has to stay above half the start threshold (2.5 with
			// the default 5), so a speed hovering near the limit doesn't switch the mark on and
			// off.
			enoughSpeed = pandaPhysicManager.GetScooterSpeed() > minSpeedToSkid / 2f;
			
			// If the bike don't have enough velocity anymore, stop skidding
			if(!enoughRotation || !enoughSpeed || !scooterOnGround)
			{
				StopSkidding();
			} 
			else {

				// Takes the skid type
				newSkidType = ScooterGroundReader.groundRayHitData.groundType;
				
				// If the ground type changed, restart the skidding, so we will have a new skid mark of the current 
				// skidding with a different shape
				if(groundType != newSkidType)
				{
					// Restarting keeps the state at Skidding. SkidMarkCreator overlaps the old
					// mark with a new one for the new surface.
					groundType = newSkidType;
					StartSkidding();
				}
			}
			break;
		}
	}

	/// \brief	Return the skid mark type
	public GroundTypeEnum GetSkidmarkType()
	{
		return groundType;
	}
	
	/// \brief	Stops the skidmark
	public void StopSkidding()
	{
		if(OnStopSkidding != null)
		{
			// This is public and runs in any state, so listeners and the creator may be told to
			// stop when no skid is active.
			OnStopSkidding();
		}
		skidmarkCreator.StopSkidding();
		state = SkidmarkTrigger.SkiddingStates.None;
	}

	/// \brief	Start the skidding
	private void StartSkidding()
	{
		if(OnStartSkidding != null)
		{
			OnStartSkidding();
		}
		skidmarkCreator.StartSkidding(groundType);
		state = SkidmarkTrigger.SkiddingStates.Skidding;
	}

	private float GetRelativeAngleToTarget(Vector3 targetPosition)
	{
		referenceRight = Vector3.Cross(Vector3.up, pandaScooter.forward);
		
		newDirection = (targetPosition - transform.position);
		
		angle = Vector3.Angle(newDirection, pandaScooter.forward);
		sign = Mathf.Sign(Vector3.Dot(newDirection, referenceRight));
		
		finalAngle = sign * angle;
		return finalAngle;
	}
}
