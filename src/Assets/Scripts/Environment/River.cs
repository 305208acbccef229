/*
 * Holds tunable wave and constant-force settings for a stretch of water and, when a collider
 * carrying an IEnvironmentInteractable enters its trigger, hands itself to that component's
 * OnEnteredRiver so the object can read those settings.
 */
using UnityEngine;

[System.Serializable]
public class WaterWaveProperties
{
	public float depthInWater;
	public float waveScale = 0.1f;
	public float waveSpeed = 3f;
}

[System.Serializable]
public class WaterConstantForceProperties
{
	public float maxSpeed;
	public bool useAngularDrag;
	public Vector3 force = Vector3.zero;
	public Vector3 relativeTorque = Vector3.zero;
	public float angularDrag = 0.05f;
}

public class River : MonoBehaviour
{
	public WaterConstantForceProperties forceProperties;
	public WaterWaveProperties waveProperties;

	void Start()
	{
	
	}

	void Update()
	{
	
	}

	/// <summary>
	/// Fires only when this collider is a trigger; GetComponent looks only on the entering
	/// collider's own GameObject.
	/// </summary>
	void OnTriggerEnter(Collider otherCollider)
	{
		var environmentInteractable = otherCollider.GetComponent<IEnvironmentInteractable>();
		if(environmentInteractable != null)
			environmentInteractable.OnEnteredRiver(this);
	}
}
