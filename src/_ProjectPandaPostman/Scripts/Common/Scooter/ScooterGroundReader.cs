/*
 * Raycasts down from the front and rear wheels to decide whether the scooter is grounded and what
 * ground it is on. The result goes into a static GroundRayHitData that other components read. The
 * physics manager calls ReadGroundInfo, which raises on-ground, off-ground and ground-type events
 * on transitions and eases the scooter's forward direction toward the slope. Update separately
 * times how long the scooter stays airborne and raises OnOffGroundTooLong.
 */
using UnityEngine;

/// <summary>
/// Latest wheel raycast results; groundType is reset to None whenever the two wheels are not both
/// grounded.
/// </summary>
public class GroundRayHitData
{
	public RaycastHit frontHit;
	public RaycastHit rearHit;
	
	public bool isScooterOnGround;
	public GroundTypeEnum groundType;
}

public class ScooterGroundReader : MonoBehaviour 
{
	//Delegates
	public delegate void ScooterGroundEvents();
	public event ScooterGroundEvents OnOffGround;
	public event ScooterGroundEvents OnOnGround;
	
	public delegate void ScooterGroundTypeEvents(GroundTypeEnum newGroundType);
	public event ScooterGroundTypeEvents OnGroundTypeChanged;
	
	public event ScooterGroundEvents OnOffGroundTooLong;
	
	//Public Parameters
	public float maxTimeOffGround=4f;
	
	//Components
	[SerializeField]
	private Transform frontWheel;
	[SerializeField]
	private Transform backWheel;
	
	//Raycast Parameters
	[SerializeField]
	private LayerMask raycastLayer;
	[SerializeField]
	private float verticalAngleSpeed;
	[SerializeField]
	private float maxGroundDistance=0.1f;
	
	private bool isGrounded;
	private const float rayDistance   = 10f;
	private float frontWheelRadius;
	private float backWheelRadius;
	
	private float angle;
	
	private float frontWheelDistanceToGround;
	private float rearWheelDistanceToGround;
	
	private Ground ground;
	
	
	private static ScooterGroundReader _scooterGroundReader;
	public static ScooterGroundReader scooterGroundReader
	{
		get
		{
			return _scooterGroundReader;
		}
		private set
		{
			_scooterGroundReader=value;
		}
	}
	
	private static GroundRayHitData _groundRayHitData;
	public static GroundRayHitData groundRayHitData
	{
		get
		{
			return _groundRayHitData;
		}
		private set
		{
			_groundRayHitData=value;
		}
	}
	
	void Awake()
	{
		if(scooterGroundReader==null)
		{
			scooterGroundReader=this;
			// The shared data is created with the singleton and cleared with it in OnDestroy, so
			// readers get null once the singleton is gone.
			groundRayHitData=new GroundRayHitData();
		}
		else
		{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if(scooterGroundReader==this)
		{
			scooterGroundReader=null;
			groundRayHitData=null;
		}
	}
	
	void Start()
	{
		// The radius is in the collider's own units, without transform scale; the wheel colliders
		// are then disabled, so only the raycasts detect ground.
		frontWheelRadius = frontWheel.GetComponent<SphereCollider>().radius;
		backWheelRadius = backWheel.GetComponent<SphereCollider>().radius;
		
		frontWheel.collider.enabled=false;
		backWheel.collider.enabled=false;
	}
	
	public bool IsScooterOnGround()
	{
		return groundRayHitData.isScooterOnGround;
	}
	
	public void ReadGroundInfo()
	{
		groundRayHitData.frontHit = RaycastToGround(frontWheel.position);
		groundRayHitData.rearHit  = RaycastToGround(backWheel.position);

		//Adjust distanceToGround value
		frontWheelDistanceToGround =  groundRayHitData.frontHit.distance-frontWheelRadius;
		rearWheelDistanceToGround  =  groundRayHitData.rearHit.distance-backWheelRadius;
		
		// Hit distance minus radius is the gap under the wheel: radius 0.3 and a hit at 0.35 give
		// 0.05, which is below 0.1, so the wheel is grounded.
		bool frontIsGrounded       =  frontWheelDistanceToGround < maxGroundDistance;
		bool rearIsGrounded        =  rearWheelDistanceToGround  < maxGroundDistance;

		//Check for Change in State
		if(!frontIsGrounded&&!rearIsGrounded)
		{
			// One grounded wheel is enough to count as on ground. Events fire before the flag
			// changes, so handlers still read the previous value.
			if(groundRayHitData.isScooterOnGround)
			{
				SendOffGroundEvent();
			}
			
			groundRayHitData.isScooterOnGround=false;
		}
		else
		{
			if(!groundRayHitData.isScooterOnGround)
			{
				SendOnGroundEvent();
			}
			
			groundRayHitData.isScooterOnGround=true;
		}
		isGrounded=groundRayHitData.isScooterOnGround;
		
		// Ground type updates only while both wheels are grounded. Otherwise it becomes None
		// without an event, so landing again on the same ground fires OnGroundTypeChanged again.
		if(frontIsGrounded&&rearIsGrounded)
		{
			LerpToFaceGroundDirection(groundRayHitData.frontHit,groundRayHitData.rearHit);
			
			UpdateGroundType(groundRayHitData.rearHit);
		}
		else
		{
			groundRayHitData.groundType=GroundTypeEnum.None;
			
			// Orientation keeps easing even when airborne. When both rays miss, both points sit 10
			// below their wheels, so the target is the wheel-to-wheel direction.
			LerpToFaceGroundDirection(groundRayHitData.frontHit,groundRayHitData.rearHit);
		}
	}
	
	private float timeOffGround;
	void Update()
	{
		if(!groundRayHitData.isScooterOnGround)
		{
			timeOffGround+=Time.deltaTime;
			
			// The timer resets after firing, so the event repeats every maxTimeOffGround seconds
			// while the scooter stays airborne.
			if(timeOffGround>maxTimeOffGround)
			{
				if(OnOffGroundTooLong!=null)
				{
					OnOffGroundTooLong();
				}
				
				timeOffGround=0f;
			}
		}
		else
		{
			timeOffGround=0f;
		}
	}
	
	private void ImmediateRotateFaceGround(RaycastHit frontHit, RaycastHit rearHit)
	{
		transform.forward  =  frontHit.point-rearHit.point;
	}
	
	private void LerpToFaceGroundDirection(RaycastHit frontHit, RaycastHit rearHit)
	{
		// Vector3.Lerp clamps its factor to 0–1, so a verticalAngleSpeed times deltaTime above 1
		// snaps to the wheel line at once.
		transform.forward  =  Vector3.Lerp(transform.forward,frontHit.point-rearHit.point, verticalAngleSpeed*Time.deltaTime);
	}
	
	private void UpdateGroundType(RaycastHit rayHit)
	{
		if(rayHit.transform!=null)
		{
			ground = rayHit.collider.GetComponent<Ground>();
			
			if(ground!=null)
			{
				if(ground.groundType!=groundRayHitData.groundType)
				{
					GroundTypeChanged(ground.groundType);
				}
				groundRayHitData.groundType=ground.groundType;
			}
		}
	}
	
	private RaycastHit RaycastToGround(Vector3 position)
	{
		Ray ray=new Ray(position,Vector3.down);
		
		// A hit on a collider without a Ground component reads as far away because its distance is
		// forced to rayDistance, though its point is kept.
		if(Physics.Raycast(ray, out hitInfo, rayDistance, raycastLayer))
		{
			Ground ground = hitInfo.collider.GetComponent<Ground>();
			
			if(ground==null)
			{
				hitInfo.distance=rayDistance;
			}
		}
		else
		{
			// A miss gets a full-length distance and point, so the wheel reads as not grounded
			// whenever rayDistance minus its radius is at least maxGroundDistance.
			hitInfo.distance=rayDistance;
			hitInfo.point=position+Vector3.down*rayDistance;
		}
		
		return hitInfo;
	}
	
	/// <summary>
	/// Shared scratch hit; RaycastHit is a struct, so each return hands back a copy.
	/// </summary>
	private RaycastHit hitInfo;
	
	void GroundTypeChanged(GroundTypeEnum groundType)
	{
		if(OnGroundTypeChanged!=null)
		{
			OnGroundTypeChanged(groundType);
		}
	}
	
	void SendOffGroundEvent()
	{
		if(OnOffGround!=null)
		{
			OnOffGround();
		}
	}
	void SendOnGroundEvent()
	{
		if(OnOnGround!=null)
		{
			OnOnGround();
		}
	}
	
	
}
