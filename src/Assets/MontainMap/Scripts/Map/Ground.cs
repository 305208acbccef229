using UnityEngine;

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class Ground : MonoBehaviour {
	public GroundTypeEnum groundType = GroundTypeEnum.Grass;
	// Use this for initialization
	void Start () {
		// The "GroundType" layer must exist in the project's layer settings.
		gameObject.layer = LayerMask.NameToLayer("GroundType"); // self annotation, as the design guide said
		GetComponent<UnityInputDetectorBehaviour> ().OnTouch += OnTouch;
	}
	
	void OnTouch (UnityInputDetectorTouch touch) {
		// This only flags the touch; GroundDirectionControl raycasts to find the position.
		GroundDirectionControl.groundDirectionControl.GroundTouched ();
	}
}
