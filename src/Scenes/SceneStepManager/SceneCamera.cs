/*
 * When enabled at wake, this disables the object's Camera, sets its tag to Untagged and removes
 * any AudioListener on it.
 */
using UnityEngine;

public class SceneCamera : MonoBehaviour {
	
	private void Awake() {
		if(enabled) {
			GetComponent<Camera>().enabled = false;
			gameObject.tag = "Untagged";
			AudioListener myAudioListener = GetComponent<AudioListener>();
			
			//Prevents any errors
			if(myAudioListener) {
				Destroy(GetComponent<AudioListener>());
			}
		}
	}
	// Use this for initialization
	private void Start () {
	
	}
}
