/*
 * Ties the child FleeBird components to this object's sphere trigger. An entry makes every bird
 * take off with landing barred and plays a fly sound per bird; an exit allows landing again.
 * Object activation and deactivation are forwarded to each bird, which is shown or hidden along
 * with it.
 */
using UnityEngine;

[RequireComponent (typeof(SphereCollider))]
public class FleeBirdGroup : ActivableObject {


public int birdId;
private FleeBird[] birds;





void Awake(){
birds = GetComponentsInChildren<FleeBird>();
}



void OnTriggerEnter(){

	foreach (FleeBird b in birds){
		b.SetCanLand(false);
		b.StartFly();
		SoundManager.PlayWithInspectorVolume("birdFly", "BirdSounds" + birdId, false, 0, 1);
	}

}


void OnTriggerExit(){

foreach (FleeBird b in birds){
	b.SetCanLand(true);
	}


}




public override void ActivateObject(){
base.ActivateObject();
	ActivateBirds();
}



public override void DeactivateObject(){
base.DeactivateObject();
	DeactivateBirds();

}



private void ActivateBirds(){
for (int i = 0; i < birds.Length; i++){
	birds[i].Activate();
	birds[i].gameObject.SetActive(true);
}
}

private void DeactivateBirds(){
	for (int i = 0; i < birds.Length; i++){
		birds[i].Deactivate();
		birds[i].gameObject.SetActive(false);
	}
}




}
