/*
 * Keeps a live list of player-tagged transforms inside this object's sphere trigger and fires
 * OnPlayerEntered when one arrives. Start creates the list, so it must run before any trigger
 * callback, and GetObjestInside returns that same list rather than a copy.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (SphereCollider))]
public class DuckAvoidanceCollider : MonoBehaviour{

public delegate void DuckAvoidanceColliderEvents();
public event DuckAvoidanceColliderEvents OnPlayerEntered;

private List<Transform> objectsInside;
private float radius;

// Use this for initialization
void Start (){

objectsInside = new List<Transform>();
radius = GetComponent<SphereCollider>().radius;
}
	
// Update is called once per frame
void Update (){
	
}

public List<Transform> GetObjestInside(){

return objectsInside;

}

void OnTriggerEnter(Collider other){
DuckAvoidanceCollider avoidanceCollider = other.GetComponent<DuckAvoidanceCollider>();
CharacterController characterController = other.GetComponent<CharacterController>();
// Colliders that carry their own DuckAvoidanceCollider or a CharacterController are ignored, and
// the event fires before the transform is stored.
if (other.tag == "Player" && avoidanceCollider == null && characterController == null){
	if (other.tag == "Player" &&  OnPlayerEntered != null){OnPlayerEntered();}
	objectsInside.Add(other.transform);
	}
}

void OnTriggerExit(Collider other){
if (other.tag == "Player" || other.tag == "Duck"){
	Transform finded = objectsInside.Find(delegate(Transform p) { return p == other.transform; });
	if (finded){
		objectsInside.Remove(other.transform);
	}
}
}

}
