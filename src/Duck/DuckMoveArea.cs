/*
 * Turns every child collider into a trigger zone and answers queries about those zones: the one
 * nearest a point, and random points inside them. Start must run before any query.
 */
using UnityEngine;

public class DuckMoveArea : MonoBehaviour {

private Collider[] areaColliders;
private Vector3 randomPos;

// Use this for initialization
void Start (){

	areaColliders = GetComponentsInChildren<Collider>();

	foreach(Collider c in areaColliders){
	c.isTrigger = true;
	}

	
}

public Collider[] GetColliders(){

return areaColliders;

}

public Transform GetNearestArea(Vector3 fromPosition){
	
Transform nearestArea = null;	
float distance = 1000;
	

foreach (Collider c in areaColliders){

	Vector3 position = Vector3Helper.ModifyY(fromPosition, c.transform.position.y);
	
	float d = Vector3.Distance (c.transform.position, position);
	
	// Distances are measured at each zone's height, and only zones closer than 1000 units can win,
	// so null comes back if none are.
	if (d < distance){
	 nearestArea = c.transform;
	 distance = d;
	}

}

return nearestArea;
}
// Returns a vector3 of a random position in all the areas of this object
public Vector3 GetRandomPositionFromAreas(){


// Needs at least one collider. A zone is picked uniformly, then a point inside its world-space
// bounding box, which can fall outside a shape that is not a box.
Collider areaCollider = areaColliders[Random.Range(0, areaColliders.Length)];
randomPos = RandomPointInArea(areaCollider.bounds);
randomPos.y = transform.position.y;

return randomPos;
}




private Vector3 RandomPointInArea(Bounds areaBounds){
 
Vector3 bCenter = areaBounds.center;
Vector3 bExtents = areaBounds.extents;

 float randomX = Random.Range(bCenter.x - bExtents.x, bCenter.x + bExtents.x);
 float randomZ = Random.Range(bCenter.z - bExtents.z, bCenter.z + bExtents.z);

 return new Vector3(randomX, 0 , randomZ);

}

	
}
