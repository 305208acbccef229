/*
 * Base behaviour for one duck state. It caches the DuckStateMachine, NavMeshAgent and
 * NavMeshObstacle on the same object and times how long the state has run. It also gives
 * subclasses helpers that pick destinations through duckMoveAreasManager and switch the duck
 * between agent and obstacle. InitState must run before OnEnterState or any helper.
 */
using UnityEngine;
using System.Collections;

public class DuckState : MonoBehaviour 
{
	[System.Serializable]
	public class DuckAgentProperties
	{
		public float speed;
		public float acceleration;
		public float angularSpeed;
	}

	public DuckAgentProperties agentProperties;

	[Range(0,50)]
	public float maxTimeOnState = 25;
	
	protected DuckStateMachine stateMachine;
	protected float timeOnState = 0;
	protected NavMeshAgent agent;
	private NavMeshObstacle navMeshObstacle;
	private float walkRadius = 3f;
	private Vector3 targetPosition;
	private Vector3 previousPosition;
	private bool initialized;
	private float enterStateTime = 0;
	private bool isPaused = false;

	public void InitState()
    {
		if(!initialized)
		{
			stateMachine = GetComponent<DuckStateMachine>();
			agent = GetComponent<NavMeshAgent>();
			navMeshObstacle = GetComponent<NavMeshObstacle>();
			initialized = true;
		}
    }

	public virtual void DoUpdate()
	{
		if(!isPaused)
		{
			// Pausing freezes timeOnState, but enterStateTime is not shifted. If the state is
			// entered at 10 s and paused from 12 s to 20 s, the value reads 2 during the pause and
			// 10 at 20 s.
			timeOnState = Time.time - enterStateTime;
		}
	}

	public virtual void OnTriggerEnter(Collider collider) 
	{
	}
	
	public virtual void OnTriggerExit(Collider collider) 
	{
	}

	public virtual IEnumerator OnEnterState()
	{
		// Speed, acceleration and angular speed are reapplied from agentProperties on each entry,
		// and then the timer restarts.
		UpdateAgent();
		enterStateTime = Time.time;
		timeOnState = 0;
		yield return null;
	}
	
	public virtual IEnumerator OnExitState()
	{
		yield return null;
	}

	public virtual void HandleOnPandaEnterArea()
	{
	}
	
	public virtual void HandleOnPandaExitArea()
	{
	}

	public virtual void StopState()
	{
		isPaused = true;
		stateMachine.animator.Play("EmptyState");
	}
	
	public virtual void ReturnToState()
	{
		isPaused = false;
	}

	protected void StopAgent()
	{
		agent.enabled = false;
		navMeshObstacle.enabled = false;
	}
	
	protected bool SetRandomWalkDestionation()
	{
		bool success = false;
		Vector3 destination = stateMachine.duckMoveAreasManager.GetRandomWalkTargetPosition() ;
		// A zero vector means the manager found no NavMesh point, so the call reports failure and
		// leaves the destination unchanged.
		if(destination != Vector3.zero)
		{
			SetAgentDestination(destination);
			success = true;
		}
		return success;
	}

	protected bool IsAgentOnDestination()
	{
		bool onDestination = false;
		if(agent.enabled)
			onDestination = (agent.remainingDistance > 1)? false: true;
		return onDestination;
	}

	protected void SetRandomSwimDestionation()
	{
		Vector3 destination = stateMachine.duckMoveAreasManager.GetPathToWater();
		// The agent is enabled first because SetAgentDestination skips disabled agents.
		agent.enabled = true;
		SetAgentDestination(destination);
	}

	protected void SetAgentDestination(Vector3 destination)
	{
		if(agent.enabled)
		{
			agent.SetDestination(destination);
		}
	}

	protected void ActAsObstacle(bool toggle)
	{
		// After this call, the agent and the obstacle are never both enabled.
		if(toggle)
		{
			agent.enabled = false;
			navMeshObstacle.enabled = true;
		}else
		{
			agent.enabled = true;
			navMeshObstacle.enabled = false;
		}
	}

	protected void SinkIntoWater()
	{
		stateMachine.SinkModelToWater();
	}

	protected void ReturnModelPosition()
	{
		stateMachine.ReturnModelPosition();
	}

	public void UpdateAgent()
	{
		agent.speed = agentProperties.speed;
		agent.acceleration = agentProperties.acceleration;
		agent.angularSpeed = agentProperties.angularSpeed;
	}
}
