using UnityEngine;

public class DuckWaterEntryCollider : MonoBehaviour {

// Use this for initialization
void Start (){
collider.isTrigger = true;
}
	
// Update is called once per frame
void Update (){
	
}


void OnTriggerEnter(Collider collider){

// The MapDuck is looked up on the parent of the entering collider. Colliders without a parent are
// ignored.
MapDuck duck = collider.transform.parent != null ? collider.transform.parent.GetComponent<MapDuck>() : null;


if (duck != null){	
	duck.EnteredWaterEntyTrigger();
}	


}

}
