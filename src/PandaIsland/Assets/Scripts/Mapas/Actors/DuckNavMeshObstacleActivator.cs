/*
 * While a "Player"-tagged collider is inside this trigger, the assigned NavMeshObstacle is
 * parented to it at its origin and enabled, so NavMesh agents avoid the player. On exit the
 * obstacle is parented back here and disabled.
 */
using UnityEngine;

public class DuckNavMeshObstacleActivator : MonoBehaviour 
{
	[SerializeField]
	private NavMeshObstacle obstacle;

	void OnTriggerEnter(Collider collider)  
	{
		if(collider.tag == "Player")
		{
			AttachNavMeshObstacleTo(collider.transform);
		}
	}
	
	void OnTriggerExit(Collider collider)  
	{
		if(collider.tag == "Player")
		{
			DetachNavMeshObstacle() ;
		}
	}

	private void AttachNavMeshObstacleTo(Transform objToFollow)
	{
		obstacle.transform.parent = objToFollow;
		obstacle.transform.localPosition = Vector3.zero;
		obstacle.enabled = true; 
	}

	private void DetachNavMeshObstacle()
	{
		obstacle.transform.parent = this.transform;
		obstacle.enabled = false; 
	}
}
