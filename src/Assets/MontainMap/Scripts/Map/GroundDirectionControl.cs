using UnityEngine;
using System.Collections;

/// <summary>
/// when the user clicks on the ground plane, this script detects which position he clicks on the map
/// </summary>
public class GroundDirectionControl : MonoBehaviour {
	
	// what layer should be hit
	public LayerMask bitmask;

	public bool activated = true;
	
	// the actual position in map world
	public Vector3 positionTouched {
		get;
		private set;
	}
	
	// is the ground touched
	public bool isGroundTouched {
		get;
		private set;
	}
	
	// singleton
	public static GroundDirectionControl groundDirectionControl {
		get;
		private set;
	}

	RaycastHit hit;
	Ray ray;
	
	void Awake () {
		if (groundDirectionControl == null) {
			groundDirectionControl = this;
		} else {
			// This removes only the component, so the first instance stays the singleton.
			Object.Destroy(this);
		}
	}

	void OnDestroy () {
		if (groundDirectionControl == this) {
			groundDirectionControl = null;
		}
	}

	public void ToggleActivate(bool b)
	{
		activated = b;
	}
	
	// Use this for initialization
	void Start () {
		isGroundTouched = false;
	}
	
	public void GroundTouched(){
		// While inactive, new touches are ignored, but a touch already flagged is tracked until
		// release.
		if (activated) {
			isGroundTouched = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isGroundTouched) {
			// The ray is cast each frame while the first button or finger is held. A miss keeps
			// the last positionTouched.
			if (Input.GetMouseButton (0)) {
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// Only layers in bitmask are tested, out to 200 units.
				if (Physics.Raycast(ray, out hit, 200f, bitmask)){
					if (hit.transform.GetComponent<Ground>() != null) {
						positionTouched = hit.point;
						isGroundTouched = true;
					}					
				}
			} else {
				isGroundTouched = false;
			}
		}
		
	}

	IEnumerator UpdateGroundTouchedPosition () {		
		while (true) {
			if (Input.GetMouseButton (0)) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				
				// cast a ray through the finger point at a the angle toward camera
				if (Physics.Raycast (ray, out hit, 200f, bitmask)) {
					// if what the finger pointed at is ground
					if (hit.transform.GetComponent<Ground>() != null) {
						//record the position finger pointed at
						positionTouched = hit.point;
						isGroundTouched = true;
					}
				}
				
				yield return new WaitForSeconds (0.1f);
			} else {
				// if not touched
				isGroundTouched = false;
				yield break;
			}

		}

	}
}
