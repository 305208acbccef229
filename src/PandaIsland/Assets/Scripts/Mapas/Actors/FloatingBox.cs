/*
 * Makes a rigidbody float in a river. StartFloating freezes tilt, sinks the WaterFloatingEffect to
 * depth 1 and enables the box. While the box is enabled, stay contact with a River copies its
 * force and wave settings into the ConstantForce, rigidbody and effect once per entry. Every stay
 * frame also caps the velocity. Leaving a trigger clears the cached river, so the next river is
 * read again.
 */
using UnityEngine;

[RequireComponent(typeof(WaterFloatingEffect))]
[RequireComponent(typeof(ConstantForce))]
[RequireComponent(typeof(Rigidbody))]
public class FloatingBox : MonoBehaviour 
{
	private const float DEFAULT_SINK_DEPTH = 1f;
	private const float DEFAULT_MAX_MAGNITUDE = 0.12f;

	private float maxMagnitude;
	private WaterFloatingEffect waterFloatingEffect;
	private ConstantForce constantForce;
	private bool initialized = false;
	private bool isEnabled = false;

	// river properties references
	private bool needUpdateWaterProperties;
	private River river;
     
	public void StartFloating()
    {
		Init();
        // Only Y rotation stays free, so the box can turn but not tip over.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
       
		waterFloatingEffect.Enable(true);
		waterFloatingEffect.RunIntoWater(DEFAULT_SINK_DEPTH);
		isEnabled = true;
    }

	private void Init()
	{
		if(!initialized)
		{
			maxMagnitude = DEFAULT_MAX_MAGNITUDE;
			needUpdateWaterProperties = true;
			waterFloatingEffect = GetComponent<WaterFloatingEffect>();
			constantForce = GetComponent<ConstantForce>();
			initialized = true;
		}
	}
	
	void OnTriggerStay(Collider other) 
	{
		if(isEnabled)
		{
			if(needUpdateWaterProperties)
			{
				river = GetRiverFrom(other);
				if(river != null)
					UpdateFloatingProperties(river);
			}
			// clamp speed
			rigidbody.velocity = Vector3.ClampMagnitude(rigidbody.velocity,maxMagnitude);
		}
	}

	void OnTriggerExit(Collider other) 
	{
		if(river != null)
		{
			needUpdateWaterProperties = true;
			river = null;
		}
	}

	private River GetRiverFrom(Collider otherCollider)
	{
		if(river == null)
		{
			river = otherCollider.GetComponent<River>();
		}
		return river;
	}

	private void UpdateFloatingProperties(River _river)
	{
		SetWaterForceProperties(_river.forceProperties);
		SetWaveProperties(_river.waveProperties);
		needUpdateWaterProperties = false;
	}

	private void SetWaterForceProperties(WaterConstantForceProperties waterForceProps)
	{
		constantForce.force = waterForceProps.force;
		constantForce.relativeTorque = waterForceProps.relativeTorque;
		maxMagnitude = waterForceProps.maxSpeed;
		// Angular drag is overwritten only when the river's useAngularDrag is set; otherwise the
		// current value stays.
		rigidbody.angularDrag =  (waterForceProps.useAngularDrag)? waterForceProps.angularDrag: rigidbody.angularDrag;
	}

	private void SetWaveProperties(WaterWaveProperties waveProps)
	{
		waterFloatingEffect.ChangeWaveScale(waveProps.waveScale);
		waterFloatingEffect.ChangeWaveSpeed(waveProps.waveSpeed);
	}
}
