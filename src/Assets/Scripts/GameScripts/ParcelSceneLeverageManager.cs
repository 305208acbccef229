using UnityEngine;

/// <summary>
/// Manages the leverage animation based on player finger's height on screen.
/// </summary>
[RequireComponent (typeof(UnityInputDetectorBehaviour))]
public class ParcelSceneLeverageManager : MonoBehaviour {
	/// <summary>
	/// The maximum angle the leverage can rotate. In local euler angles.
	/// </summary>
	public float maxAngle;
	
	/// <summary>
	/// The input detector behaviour, reference, used to listen to on touch events.
	/// </summary>
	UnityInputDetectorBehaviour inputDetector;
	
	/// <summary>
	/// Defines if player is currently dragging the leverage.
	/// </summary>
	bool isHolding;
	
	/// <summary>
	/// The default euler angles.
	/// </summary>
	Vector3 defaultEulerAngles;
	
	/// <summary>
	/// The default position of pivot.
	/// </summary>
	Vector3 defaultPosition;
	
	Transform myTransform;
	
	int fingerID;
	
	UnityInputDetectorTouch currentTouch;
	
	/// <summary>
	/// Initialization function
	/// </summary>
	public void Start () {
		inputDetector = GetComponent<UnityInputDetectorBehaviour>();
		inputDetector.OnTouch += OnTouch;
		inputDetector.OnTouchRelease += OnTouchRelease;
		// Released on the lever or anywhere on screen, isHolding is cleared either way.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchRelease;
		myTransform = transform;
	}
	
	/// <summary>
	/// Only the static event needs removing, since it outlives this object.
	/// </summary>
	void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchRelease;
	}
	
	public void OnTouch(UnityInputDetectorTouch touch)
	{
		isHolding = true;
		currentTouch = touch;
	}
	
	public void OnTouchRelease(UnityInputDetectorTouch touch)
	{
		isHolding = false;
	}
	
	/// <summary>
	/// Called every frame while the leverage is held.
	/// </summary>
	public void Update () {
		// Nothing runs while the lever is held. Touches only toggle isHolding.
		if (isHolding)
		{
		}
		
	}
}
