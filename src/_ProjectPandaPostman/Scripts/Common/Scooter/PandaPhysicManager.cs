/*
 * Central scooter physics controller, kept as a single static instance, that reads the touched
 * ground point and the ground state and drives the steering, throttle and animation components
 * from them. Update runs the handlebar and inclination controls, skid marks, the ground raycast
 * and the ground particles. FixedUpdate refreshes the cached velocity and speeds the scooter up or
 * slows it down. LateUpdate turns the scooter toward the touch and sends the handlebar,
 * inclination and lean angles to the animation manager. All three branch on physicStateEnum:
 * OnGroundControl does all of this, while EmptyState keeps only the particle update.
 */
using System.Collections;
using UnityEngine;
public class PandaPhysicManager : MonoBehaviour 
{
	//Inspector Parameters
	[System.Serializable]
	public class PhysicInspectorParameters
	{
		public Transform centerOfMass;
		/// <summary>
		/// Horizontal distance from the scooter below which a touch is ignored; see TouchIsIgnored.
		/// </summary>
		public float touchIgnoreDistance;
	}
	
	[System.Serializable]
	public class PhysicHitObstacleParameters
	{
		public LayerMask obstacleCollisionRayLayer;
		/// <summary>
		/// Fraction of ScooterPhysicProperties.maxSpeed that the speed must exceed for
		/// GetIsEnoughSpeedForBounce to return true.
		/// </summary>
		public float speedPercentageForBouncing;
	}
	
	[System.Serializable]
	public class PandaPhysicMaterials
	{
		public PhysicMaterial normalMaterial;
		public PhysicMaterial landingMaterial;
		/// <summary>
		/// Seconds that the landing material stays on the collider after OnEnterJump before
		/// normalMaterial is restored.
		/// </summary>
		public float landingMaterialLifetime;
	}

	public PhysicInspectorParameters physicProperties;
	public PhysicHitObstacleParameters obstacleInteraction;
	public PandaPhysicMaterials pandaPhysicMaterials;
	
	//Onhit Parameters
	private float obstacleCollisionRayDistance = 5f;
	
	//External Scripts
	private PandaAnimationManager pandaAnimationManager;
	private GroundDirectionControl groundDirectionControl;
	private ScooterTurning scooterTurning;
	private ScooterHandlebarControl scooterHandlebarControl;
	private ScooterVelocity scooterVelocity;
	private ScooterInclinationControl scooterInclinationControl;
	private ScooterGroundReader scooterGroundReader;
	private PandaWallAvoidance pandaWallAvoidance;
	private SkidmarkTrigger skidmarkTrigger;
	private PandaLeanRotater pandaLeanRotater;
	
	private static PandaPhysicManager _pandaPhysicManager;
	private PhysicStateEnum physicStateEnum;
	
	private Transform myTransform;
	
	//Velocity Values
	private Vector3 currentBikeVelocity;
	private float currentBikeMagnitude;
	private float timeSinceLastVelocityUpdate;
	/// <summary>
	/// Minimum seconds between refreshes of the cached velocity; OnOffGroundTooLong also compares
	/// the speed against this value.
	/// </summary>
	private const float velocityUpdateInterval = 0.01f;
	
	public static PandaPhysicManager pandaPhysicManager
	{
		get
		{
			return _pandaPhysicManager;
		}
		private set
		{
			_pandaPhysicManager = value;
		}
	}

	/// <summary>
	/// The first instance becomes the static singleton; a later one removes only this component and
	/// leaves its GameObject in place.
	/// </summary>
	void Awake()
	{
		if(pandaPhysicManager==null)
		{
			pandaPhysicManager=this;
		}
		else
		{
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Clears the static reference only when this instance owns it, so destroying a duplicate does
	/// not unset the live one.
	/// </summary>
	void OnDestroy()
	{
		if(pandaPhysicManager==this)
		{
			pandaPhysicManager=null;
		}
	}
	
	void Start()
	{
		Init();
	}
	
	/// <summary>
	/// Called once from Start; the Update, FixedUpdate and LateUpdate branches depend on the
	/// components fetched here.
	/// </summary>
	private void Init()
	{
		if(physicProperties.centerOfMass!=null)
		{
			// The Rigidbody takes the marker's localPosition, which is relative to the marker's
			// parent, so the marker has to be a direct child to match the body's local space.
			rigidbody.centerOfMass=physicProperties.centerOfMass.localPosition;
		}
		// With rotation frozen, collisions cannot turn the body; orientation comes from the
		// scripts that set the transform directly.
		rigidbody.freezeRotation=true;
		
		pandaAnimationManager=PandaAnimationManager.pandaAnimationManager;
		
		scooterGroundReader=GetComponent<ScooterGroundReader>();
		// Ground type changes switch the particles, leaving and returning to the ground pause and
		// resume the animation, and staying airborne too long triggers recovery.
		scooterGroundReader.OnGroundTypeChanged+=OnGroundTypeChanged;
		scooterGroundReader.OnOffGround+=OnBikeOffGround;
		scooterGroundReader.OnOnGround+=OnBikeReturnGround;
		scooterGroundReader.OnOffGroundTooLong+=OnOffGroundTooLong;

		groundDirectionControl=GroundDirectionControl.groundDirectionControl;
		scooterTurning=GetComponent<ScooterTurning>();
		scooterInclinationControl=GetComponent<ScooterInclinationControl>();
		scooterVelocity=GetComponent<ScooterVelocity>();
		scooterHandlebarControl=GetComponent<ScooterHandlebarControl>();
		skidmarkTrigger=GetComponent<SkidmarkTrigger>();
		pandaLeanRotater=GetComponent<PandaLeanRotater>();
		pandaWallAvoidance=GetComponent<PandaWallAvoidance>();
		
		scooterVelocity.Initialize();
		// Control starts in OnGroundControl; ChangePhysicsState and BumpPandaBackwards change it
		// later.
		physicStateEnum=PhysicStateEnum.OnGroundControl;
		
		ChangePhysicMaterial(pandaPhysicMaterials.normalMaterial);
		
		myTransform=transform;
	}
	
	void Update()
	{
		switch(physicStateEnum)
		{
			case PhysicStateEnum.OnGroundControl:
				// A touch that fails these checks holds the current angles, while no touch at all
				// eases them back to zero; IsFacingWall's raycast runs only when the earlier
				// checks pass.
				if(IsGroundTouched())
				{
					if(!TouchIsIgnored()&&IsBikeOnGround()&&!pandaWallAvoidance.IsFacingWall())
					{
						scooterHandlebarControl.UpdateRotation();
						scooterInclinationControl.UpdateRotation();
					}
				}
				else
				{
					scooterHandlebarControl.RotateToNormal();
					scooterInclinationControl.RotateToNormal();
				}
				skidmarkTrigger.SkiddingUpdate(TouchPosition());
				// Ground state is refreshed only here, so in EmptyState IsBikeOnGround keeps its
				// last value.
				scooterGroundReader.ReadGroundInfo();
				GroundParticlesUpdate();
				break;
				
			case PhysicStateEnum.EmptyState:
				GroundParticlesUpdate();
				break;
		}
	}
	
	void FixedUpdate()
	{
		// Runs before the state switch so the cached speed stays current in every state.
		UpdateVelocityValues();
			
		switch(physicStateEnum)
		{
			case PhysicStateEnum.OnGroundControl:
				// Velocity Control
				if(IsGroundTouched()&&IsBikeOnGround()&&!TouchIsIgnored())
				{
					
					scooterVelocity.UpdateVelocity(TouchPosition(),currentBikeMagnitude);
				}
				else if(!IsGroundTouched()&&IsBikeOnGround())
				{
					scooterVelocity.DecreaseVelocity();
				}
				break;
				
			case PhysicStateEnum.EmptyState:
				break;
		}
	}
	
	/// <summary>
	/// Runs after Update, so the angles sent to the animation manager are the ones computed this
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		switch(physicStateEnum)
		{
			case PhysicStateEnum.OnGroundControl:
				if(IsBikeOnGround())
				{
					if(!TouchIsIgnored())
					{
						if(IsGroundTouched())
						{	
							scooterTurning.RotateScooterToward(TouchPosition());
						}
						SetHandleBarRotation(scooterHandlebarControl.GetCurrentAngle());
						SetInclinationRotation(scooterInclinationControl.InclinationAngle());
					}
					
					// Lean is applied whenever the scooter is grounded, even while the touch is
					// ignored.
					SetLeanRotation(pandaLeanRotater.LeanAngle01());
				}
				break;
		}
	}
	
	private void UpdateVelocityValues()
	{
		// Time.deltaTime inside FixedUpdate is the fixed step. With a step of 0.02 the timer is 0
		// on the first call, so nothing is cached until the second call; after that, each call
		// finds 0.02 > 0.01 and refreshes.
		if(timeSinceLastVelocityUpdate>velocityUpdateInterval)
		{
			currentBikeVelocity=rigidbody.velocity;
			currentBikeMagnitude=currentBikeVelocity.magnitude;
			timeSinceLastVelocityUpdate=0f;
		}
		timeSinceLastVelocityUpdate+=Time.deltaTime;
	}
	
	public float GetScooterSpeed()
	{
		return currentBikeMagnitude;
	}
	
	public Vector3 GetScooterVelocity()
	{
		return currentBikeVelocity;
	}
	
	public bool IsBikeOnGround()
	{
		// Reads the static data written by ScooterGroundReader.ReadGroundInfo.
		return ScooterGroundReader.groundRayHitData.isScooterOnGround;
	}
	
	private bool IsGroundTouched()
	{
		return groundDirectionControl.isGroundTouched;
	}
	
	private Vector3 TouchPosition()
	{
		return groundDirectionControl.positionTouched;
	}
	
	private float DistanceToTouchPoint()
	{
		// The touch is moved to the scooter's height so only horizontal distance counts: a touch
		// at (3, 5, 4) with the scooter at the origin gives 5.
		Vector3 touchPoint  =  groundDirectionControl.positionTouched;
		touchPoint          =  Vector3Helper.ModifyY(touchPoint,myTransform.position.y);
		
		float distanceToScooter = (touchPoint-myTransform.position).magnitude;
		
		return distanceToScooter;
	}
	
	public void ChangePhysicsState(PhysicStateEnum state)
	{
		physicStateEnum=state;
		
		// The null check covers calls made before Init has fetched the component.
		if(skidmarkTrigger!=null)
			skidmarkTrigger.StopSkidding();
	}
	
	public PhysicStateEnum GetPhysicStateEnum()
	{
		return physicStateEnum;
	} 

	public void AddSingleForceToScooter(Vector3 force, ForceMode forceMode)
	{
		scooterVelocity.AddSingleForce(force,forceMode);
	}
	
	private void ResetBikeRotation()
	{
		scooterHandlebarControl.ResetRotation();
		scooterInclinationControl.ResetRotation();
		
		SetHandleBarRotation(scooterHandlebarControl.GetCurrentAngle());
		SetInclinationRotation(scooterInclinationControl.InclinationAngle());
	}
	/// <summary>
	/// Zeroes the steering angles and pushes them to the animation, resets the world rotation, then
	/// applies a forward velocity change of 3 through ScooterVelocity.
	/// </summary>
	private void TryUnblockBike()
	{
		ResetBikeRotation();
		transform.rotation=Quaternion.Euler(Vector3.zero);
		AddSingleForceToScooter(Vector3.forward*3f,ForceMode.VelocityChange);
	}
	
	private void ResetOnArbitraryPositionOnMap()
	{
		// Without a reset point, nothing is moved.
		if(MapManager.resetPoint!=null)
		{
			transform.position=MapManager.resetPoint.position;
			transform.rotation=Quaternion.Euler(Vector3.zero);
		}
	}
	
	public void BumpPandaBackwards()
	{
		// An instant backward velocity change of 5 along the facing. EmptyState then stops
		// steering, throttle and ground reading until the state is changed back.
		rigidbody.AddForce(-myTransform.forward*5f,ForceMode.VelocityChange);
		physicStateEnum							=	PhysicStateEnum.EmptyState;
	}
	
	/// <summary>
	/// Returns true only when a ray along the scooter's forward direction hits the obstacle layer
	/// within 5 units.
	/// </summary>
	public bool GetIsDrivingStraight()
	{
		bool result=false;
		
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		
        RaycastHit hit;
        Ray ray=new Ray(myTransform.position,fwd);
        if (Physics.Raycast (ray, out hit, obstacleCollisionRayDistance, obstacleInteraction.obstacleCollisionRayLayer))
		{
			result=true;
		}
		
		return result;
	}
	
	private bool isSpeedEnough;
	
	public bool GetIsEnoughSpeedForBounce()
	{
		// With speedPercentageForBouncing 0.5 and maxSpeed 10, the speed has to exceed 5 m/s.
		isSpeedEnough = (GetScooterSpeed()/ScooterPhysicProperties.maxSpeed) >obstacleInteraction.speedPercentageForBouncing;
		
		return isSpeedEnough;
	}
	public float GetInclinationAngle()
	{
		return scooterInclinationControl.InclinationAngle();
	}
	
	
	void OnGroundTypeChanged(GroundTypeEnum groundType)
	{
		if(currentGroundParticle!=null)
			currentGroundParticle.StopParticles();
		
		// This handler runs from UpdateGroundType only after a rear hit that has a transform, so
		// rearHit.collider is set here.
		currentGroundParticle=ScooterGroundReader.groundRayHitData.rearHit.collider.GetComponent<GroundParticle>();
		
		if(currentGroundParticle!=null)
			currentGroundParticle.StartParticles();
	}
	
	private GroundParticle currentGroundParticle;
	
	void GroundParticlesUpdate()
	{
		if(currentGroundParticle!=null)
		{
			speedPercentage = GetScooterSpeed()/ScooterPhysicProperties.maxSpeed;
			
			// A threshold of 0.1 of maxSpeed 10 means particles play above 1 m/s and stop at or
			// below it.
			enoughSpeedForGroundParticles = speedPercentage > groundParticlesThersholdPerc;
			
			if(enoughSpeedForGroundParticles)
			{
				currentGroundParticle.UpdatePosition(ZenleTixPostman.zenleTixPostman.bikeGroundParticlePoint);	
				currentGroundParticle.UpdateParticles(GetScooterSpeed());
				currentGroundParticle.StartParticles();
			}
			else
			{
				currentGroundParticle.StopParticles();
			}
		}
		
	}
	
	private bool enoughSpeedForGroundParticles;
	private float speedPercentage;
	private const float groundParticlesThersholdPerc=0.1f;
	
	public void OnEnterJump()
	{
		// Cancels any pending restore, so a new jump restarts the full landing-material timer; it
		// also stops every other coroutine on this component.
		StopAllCoroutines();
		StartCoroutine(UseTimedPhysicMaterial(pandaPhysicMaterials.landingMaterialLifetime,pandaPhysicMaterials.landingMaterial));
	}
	
	private IEnumerator UseTimedPhysicMaterial(float time, PhysicMaterial material)
	{
		ChangePhysicMaterial(material);
		
		yield return new WaitForSeconds(time);
		
		ChangePhysicMaterial(pandaPhysicMaterials.normalMaterial);
	}
	
	public void LandAfterJump()
	{
	}
	
	public void ToggleIsKinematic(bool toggle)
	{
		rigidbody.isKinematic=toggle;
	}
	
	private void ChangePhysicMaterial(PhysicMaterial material)
	{
		collider.material		=  material;
	}
	
	void OnBikeOffGround()
	{
		pandaAnimationManager.Pause();
	}
	void OnBikeReturnGround()
	{
		pandaAnimationManager.Resume();
	}
	
	void OnOffGroundTooLong()
	{
		// Below the 0.01 speed value the scooter is nudged forward where it is; at a higher speed
		// it is moved to the map reset point.
		if(GetScooterSpeed()<velocityUpdateInterval)
		{
			TryUnblockBike();
		}
		else
		{
			ResetOnArbitraryPositionOnMap();
		}
	}
	
	private bool ignoreTouch;
	private bool TouchIsIgnored()
	{
		// With touchIgnoreDistance 1, a touch 0.5 away horizontally is ignored and one 2 away is
		// used.
		ignoreTouch=DistanceToTouchPoint()<physicProperties.touchIgnoreDistance;
		return ignoreTouch;
	}
	
	private void SetHandleBarRotation(float handlebarAngle)
	{
		pandaAnimationManager.RotateHandbar(handlebarAngle);
	}
	
	private void SetInclinationRotation(float inclinationAngle)
	{
		pandaAnimationManager.InclineScooter(inclinationAngle);
	}
	
	private void SetLeanRotation(float angle01)
	{
		pandaAnimationManager.LeanPandaForward(angle01);
	}
}
