/*
 * Sends a box down the river with a NavMeshAgent heading to the nearest river end point, while a
 * separate model transform eases after the agent each frame. StartFloating also plays an optional
 * "JumpingSplash" particle system, a sibling under the parent, at the model's position.
 */
using UnityEngine;

public class FloatingBoxAgent : MonoBehaviour 
{
	public Transform model;
	public NavMeshAgent agent;

	private bool initialized = false;
	private Transform target;
	private bool isEnabled;
	private Vector3 destination;

	private ParticleSystem jumpingParticles;
	private Transform particleTransform;

	public void Start()
	{
		if(transform.parent.FindChild("JumpingSplash") && 
		   transform.parent.FindChild("JumpingSplash").GetComponent<ParticleSystem>())
		{
			jumpingParticles = transform.parent.FindChild("JumpingSplash").GetComponent<ParticleSystem>();
			particleTransform = jumpingParticles.transform;
		}
	}

	public void StartFloating()
	{
		isEnabled = true;
		agent.enabled = true;
		// This needs RiverBoxesDestinationManager.Start to have filled its static end points
		// first.
		destination = RiverBoxesDestinationManager.GetNearestPosition(model.transform.position);
		agent.SetDestination(destination);
		if(jumpingParticles != null)
		{
			particleTransform.position = model.position;
			particleTransform.rotation = Quaternion.Euler(-90,0,0);
			jumpingParticles.Play();
		}
	}

	public void StopFloating()
	{
		isEnabled = false;
		agent.Stop(true);
		agent.enabled = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(isEnabled)
		{
			// The Lerp factors scale with frame time: at 60 fps the position closes about 3% of
			// the gap per frame and the rotation about 13%.
			model.position = Vector3.Lerp(model.position,agent.transform.position,Time.deltaTime * 2);
			model.rotation = Quaternion.Lerp(model.rotation, Quaternion.LookRotation(agent.transform.forward),Time.deltaTime * 8);
		}
	}
}
