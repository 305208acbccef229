/*
 * Reports a panda, meaning a collider carrying PandaAnimationManager, entering or leaving this
 * trigger, passing a plane through the object facing its forward axis; the plane is built once in
 * Start and does not follow later movement.
 */
using UnityEngine;

public class RiverSoundTrigger : MonoBehaviour 
{
	public delegate void RiverHandler(Plane triggerPlane);
	public event RiverHandler OnPandaEnter;
	public event RiverHandler OnPandaExit;
	
	private Plane triggerPlane;
	
	void Start()
	{
		triggerPlane = new Plane(transform.forward,transform.position);
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.GetComponent<PandaAnimationManager>() == null)
			return;

		if(OnPandaEnter != null)
			OnPandaEnter(triggerPlane);
	}
	
	void OnTriggerExit(Collider c)
	{
		if(c.GetComponent<PandaAnimationManager>() == null)
			return;

		if(OnPandaExit != null)
			OnPandaExit(triggerPlane);
	}
}
