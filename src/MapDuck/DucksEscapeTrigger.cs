/*
 * Makes its collider a trigger at Start and keeps the MapDuck array passed to RegisterDucks,
 * replacing any earlier array.
 */
using UnityEngine;

public class DucksEscapeTrigger : MonoBehaviour {

private MapDuck[] registeredDucks;
private Transform colliderTransform;	
	
// Use this for initialization
void Start (){
collider.isTrigger = true;

}




public void RegisterDucks(MapDuck[] ducks){

registeredDucks = ducks;


}



void OnTriggerEnter(Collider collider){

	
}




void OnTriggerExit(Collider collider){

}

}
