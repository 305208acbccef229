using UnityEngine;

public class DucksManager : MonoBehaviour {


private MapDuck[] ducks;
private DucksEscapeTrigger ducksEscapeTrigger;

private bool initialized = false;

// Use this for initialization
void Start (){
// Start runs Initialize only while the initialized flag is still false.
if(!initialized){Initialize();}
}

void Initialize(){
}


	
// Update is called once per frame
void Update (){
	
}

}
