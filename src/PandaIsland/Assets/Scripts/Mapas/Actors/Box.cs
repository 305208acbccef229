/*
 * Moves a pushable box from resting on the ground to floating down a river. ActivateObject makes
 * it a dynamic rigidbody on the "ObjectsOnGround" layer, and any collision while it is inactive
 * pins it as kinematic on "Default". OnEnteredRiver moves it from Normal to TouchingWater. Trigger
 * contact then schedules StartFloatingOnWater, which hands motion to the FloatingBoxAgent and
 * WaterFloatingEffect on the same object and moves the box to Floating.
 */
using UnityEngine;

public class Box : IEnvironmentInteractable
{
	private AudioSource hitSound;
	private FloatingBoxAgent floatingBoxAgent;
	private WaterFloatingEffect floatingEfect;
	private BoxStates state = BoxStates.Normal;
	private River river;
	private Transform myTransform;
	private Collider myCollider;
	private bool initialized = false;

	protected override void Start ()
	{
		base.Start ();
		// hitSound is the first AudioSource on this object or its children, and OnCollisionEnter
		// plays it.
		hitSound = GetComponentInChildren<AudioSource>();
	}

	public override void ActivateObject ()
	{
		if(!activated)
		{
			base.ActivateObject ();
			rigidbody.isKinematic = false;
			gameObject.layer = LayerMask.NameToLayer("ObjectsOnGround");
		}
	}

	public override void DeactivateObject ()
	{
		if(activated)
		{
			base.DeactivateObject ();
		}
	}

	public override void OnEnteredRiver (River _river)
	{
		if(state == BoxStates.Normal)
		{
			// Initialize runs before the state change so the floating components are cached and
			// switched off before StartFloatingOnWater dereferences and enables them.
			Initialize();
			river = _river;
			ChangeState(BoxStates.TouchingWater) ;
		}
	}

	private void Initialize()
	{
		if(!initialized)
		{
			floatingBoxAgent = GetComponent<FloatingBoxAgent>();
			floatingEfect = GetComponent<WaterFloatingEffect>();
			myTransform = transform;
			myCollider = collider ;
			ToggleFloating(false);
			initialized = true;
		}
	}

	void OnCollisionEnter()
	{
		if (!hitSound.isPlaying) 
			hitSound.Play ();

		if(!activated)
		{
			rigidbody.isKinematic = true;
			gameObject.layer = LayerMask.NameToLayer("Default");
		}
	}

	void OnCollisionStay()
	{
		if(!activated)
		{
			rigidbody.isKinematic = true;
			gameObject.layer = LayerMask.NameToLayer("Default");
		}
	}

	void OnTriggerStay(Collider other)
	{
		switch(state)
		{
			case BoxStates.Normal:
				break;
			case BoxStates.TouchingWater:

				bool colliderOnBox = true;

				if(colliderOnBox)
				{
					// Each stay frame schedules another call 0.3 s later; the first call to run
					// cancels the rest and leaves TouchingWater, so scheduling stops.
					Invoke("StartFloatingOnWater",0.3f);
				}

				break;
			case BoxStates.Floating:
				break;
		}
	}

	private bool IsPointInsideCollider(Vector3 point, Bounds bounds)
	{
		bool result = bounds.Contains(point);

		return result;
	}

	private void ChangeState(BoxStates newState)
	{
		state = newState;
	}

	private void StartFloatingOnWater()
	{
		CancelInvoke("StartFloatingOnWater");
		ChangeState(BoxStates.Floating) ;
		ToggleFloating(true);
		ToggleKinematic(true);
		// While floating, the box no longer responds to physics or collisions.
		ToggleCollider(false);
		floatingBoxAgent.StartFloating(); 
		floatingEfect.RunIntoWater(0.1f);
	}

	private void ToggleFloating(bool toggle)
	{
		floatingBoxAgent.enabled = toggle;
		floatingEfect.enabled = toggle;
	}

	private void ToggleKinematic(bool toggle)
	{
		rigidbody.isKinematic = toggle;
	}

	private void ToggleCollider(bool toggle)
	{
		collider.enabled = toggle;
	}
}
