/*
 * Makes the required Rigidbody dynamic and gravity-driven at start, then stores the square root of
 * its speed every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MagnitudeTest : MonoBehaviour {


	private float value;
	void Start () {	
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		
		
	}
	
	void FixedUpdate () {

		value = Mathf.Sqrt(rigidbody.velocity.magnitude);
	
	}
}
