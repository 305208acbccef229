/*
 * Owns the child DuckStateMachine ducks, gives each one a distinct nav avoidance priority on
 * Start, and switches them on or off with the group's activation.
 */
using UnityEngine;

public class DuckGroup : ActivableObject 
{
	private DuckStateMachine[] ducks;
	private bool initialized = false;
	private int defaultAvoidancePriority = 4;

	public void Start()
	{
		InitDucks();
		base.Start();
	}

	private void InitDucks()
	{
		if(!initialized)
		{
			ducks = GetComponentsInChildren<DuckStateMachine>() ;	

			// Priorities count down in child order from 4: with three ducks, the first gets 4,
			// then 3, then 2.
			int tmpAvoidancePriority = defaultAvoidancePriority;
			for(int i = 0; i < ducks.Length; i++)
			{
				ducks[i].GetComponent<NavMeshAgent>().avoidancePriority = tmpAvoidancePriority ;
				tmpAvoidancePriority --;
			}

			initialized = true;
		}
	}
	
	public override void ActivateObject ()
	{
		base.ActivateObject();
		for(int i = 0; i < ducks.Length; i++)
		{
			ducks[i].gameObject.SetActive(true);
			ducks[i].Activate();
		}
	}
	
	public override void DeactivateObject ()
	{
		base.DeactivateObject();
		for(int i = 0; i < ducks.Length; i++)
		{
			ducks[i].Deactivate();
			ducks[i].gameObject.SetActive(false) ;
		}
		
	}
}
