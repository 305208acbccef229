using UnityEngine;

public class ScooterWheel : MonoBehaviour {
	
	private SphereCollider wheelCollider;
	private float wheelRad;
	
	
	// Use this for initialization
	private void Start () {
		// The radius stays readable after the collider is disabled below.
		wheelRad = GetComponent<SphereCollider>().radius;
		//this is controlled only by forces (non kinematic) 
		collider.enabled=false;
	}
	
	public float WheelRadius() {
		return wheelRad;
	}
}
