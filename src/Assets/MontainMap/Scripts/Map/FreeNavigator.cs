using UnityEngine;
using System.Collections;

/// <summary>
/// This class allows the user to navigate within the map and explore details.
/// I adopted the same naming convention as Unity
/// They are singletones. Why not?
/// </summary>
public class FreeNavigator : MonoBehaviour {
	
	public Camera followingCamera; //just like the NavMeshAgent for panda, define a camera to operate on
	public float speed = Constants.FloatTwoValue;
	
	private bool activated = false; //active or sleeping. 
	private GroundDirectionControl groundDirectionControl;
	
	static public FreeNavigator freeNavigator {
		get;
		private set;
	} // singleton
	
	private bool touching; //if the user is touching the ground. It means that he needs to navigate in the map through dragging the screen
	
	// Use this for initialization
	void Awake () {
		
		if (freeNavigator == null) {
			freeNavigator = this;
		} else {
			// This removes only the component, not its GameObject, and the first instance stays
			// the singleton.
			Destroy(this); //awake() in every following instances won't kick in
		}
	}
	
	void Start(){
		
	
		// Fetched in Start because every Awake, including GroundDirectionControl's, has already
		// run by then.
		groundDirectionControl = GroundDirectionControl.groundDirectionControl;
		
	}
	
	
	void OnDestroy(){
		if (freeNavigator == this) {
			freeNavigator = null;
		}
	}

	public void Activate()
	{
		activated = true;
	}

	public void Deactivate()
	{
		// touching is left as it is, so after reactivation following starts again only after the
		// finger is lifted and put down.
		StopAllCoroutines();
		activated = false;
	}

	// Update is called once per frame
	void Update () {
		if (activated) {
			//when the user first touches the ground, start following him 
			if (groundDirectionControl.isGroundTouched && !touching) {
				
				StartCoroutine(FollowFinger());
				touching = true;
			} else //if the user lifts up finger, stop monitoring 
				if (!groundDirectionControl.isGroundTouched) {
					StopAllCoroutines();
					touching = false;
				}
		}
	}
	
	IEnumerator FollowFinger(){
		Vector3 lastPosition = Input.mousePosition; //mouse position records the finger's position on a Touch device
		// The first frame only records the start point, so every move uses a real delta.
		yield return null;
		while (true) {
			// The move is pixels dragged × deltaTime × speed. For example, 50 px at 0.02 s with
			// speed 2 moves 2 units. Screen Y drives the camera's local Z.
			Vector3 newPosition = Input.mousePosition;
			// define a metrics "cameraTranslation" as an reference of how to move the camera.
			Vector3 cameraTranslation = (newPosition - lastPosition) * Time.deltaTime * speed;
			//move the camera
			followingCamera.transform.Translate(new Vector3(cameraTranslation.x, 0, cameraTranslation.y));
			lastPosition = newPosition;
			yield return null;
		}
	}
	
}
