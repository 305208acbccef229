/*
 * Turns off physics collisions between the assigned wall collider and any collider tagged "Box"
 * that enters this trigger.
 */
using UnityEngine;

public class BoxRiverEntryTrigger : MonoBehaviour 
{
	[SerializeField]
	private Collider wallCollider;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Box")
		{
			IgnoreCollisionWith(other);
		}
	}

	private void IgnoreCollisionWith(Collider other)
	{
		Physics.IgnoreCollision(other,wallCollider);
	}
}
