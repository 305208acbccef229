using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Detects the touches (or mouse clicks) on the collider of its GameObject.
/// The input is read once per frame for all the detectors: a ray is cast from the main camera
/// and the nearest collider hit gets the touch.
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour {

	public delegate void TouchHandler(UnityInputDetectorTouch touch);

	/// <summary>
	/// The touch started on this object.
	/// </summary>
	public event TouchHandler OnTouch;

	/// <summary>
	/// The touch started on this object moved (only when detectMove is set).
	/// </summary>
	public event TouchHandler OnTouchMove;

	/// <summary>
	/// The touch started on this object ended, wherever it ends.
	/// </summary>
	public event TouchHandler OnTouchRelease;

	/// <summary>
	/// A touch started, on an object or not.
	/// </summary>
	public static event TouchHandler OnTouchAnywhere;

	/// <summary>
	/// A touch ended, on an object or not.
	/// </summary>
	public static event TouchHandler OnTouchReleaseAnywhere;

	/// <summary>
	/// When true, only colliders with a UnityInputDetectorBehaviour can be touched (the others don't block the touch).
	/// </summary>
	public static bool considerOnlyColliderWithScriptAttached = false;

	/// <summary>
	/// Sends OnTouchMove while the touch started on this object moves.
	/// </summary>
	public bool detectMove = false;

	static int lastProcessedFrame = -1;
	static List<UnityInputDetectorBehaviour> touchedDetectors = new List<UnityInputDetectorBehaviour>();
	static Vector3 lastMousePosition;
	static Vector3 lastWorldPosition;

	void Update()
	{
		ProcessInput();
	}

	/// <summary>
	/// Reads the input of this frame and dispatches it, once per frame whatever the number of detectors.
	/// </summary>
	static void ProcessInput()
	{
		if (lastProcessedFrame == Time.frameCount)
			return;
		lastProcessedFrame = Time.frameCount;

		if (Input.GetMouseButtonDown(0))
		{
			Press();
		}
		else if (Input.GetMouseButton(0) && Input.mousePosition != lastMousePosition)
		{
			Move();
		}

		if (Input.GetMouseButtonUp(0))
		{
			Release();
		}
	}

	static void Press()
	{
		Vector3 mousePosition = Input.mousePosition;
		RaycastHit hit;
		bool hasHit = RaycastNearest(mousePosition, out hit);

		lastMousePosition = mousePosition;
		lastWorldPosition = hasHit ? hit.point : Vector3.zero;
		UnityInputDetectorTouch touch = new UnityInputDetectorTouch(mousePosition, lastWorldPosition);

		touchedDetectors.Clear();
		if (hasHit)
		{
			foreach (UnityInputDetectorBehaviour detector in hit.collider.GetComponents<UnityInputDetectorBehaviour>())
			{
				if (detector.IsListening())
					touchedDetectors.Add(detector);
			}
		}

		foreach (UnityInputDetectorBehaviour detector in touchedDetectors.ToArray())
		{
			if (detector != null && detector.OnTouch != null)
				detector.OnTouch(touch);
		}

		if (OnTouchAnywhere != null)
			OnTouchAnywhere(touch);
	}

	static void Move()
	{
		Vector3 mousePosition = Input.mousePosition;
		lastMousePosition = mousePosition;

		if (touchedDetectors.Count == 0)
			return;

		lastWorldPosition = GetDragWorldPosition(mousePosition, touchedDetectors[0].gameObject);
		UnityInputDetectorTouch touch = new UnityInputDetectorTouch(mousePosition, lastWorldPosition);

		foreach (UnityInputDetectorBehaviour detector in touchedDetectors.ToArray())
		{
			if (detector != null && detector.detectMove && detector.IsListening() && detector.OnTouchMove != null)
				detector.OnTouchMove(touch);
		}
	}

	static void Release()
	{
		Vector3 mousePosition = Input.mousePosition;
		RaycastHit hit;
		Vector3 worldPosition = RaycastNearest(mousePosition, out hit) ? hit.point : lastWorldPosition;
		UnityInputDetectorTouch touch = new UnityInputDetectorTouch(mousePosition, worldPosition);

		// The release goes to the detectors that got the press, wherever the touch ends
		UnityInputDetectorBehaviour[] releasedDetectors = touchedDetectors.ToArray();
		touchedDetectors.Clear();
		lastMousePosition = mousePosition;

		foreach (UnityInputDetectorBehaviour detector in releasedDetectors)
		{
			if (detector != null && detector.OnTouchRelease != null)
				detector.OnTouchRelease(touch);
		}

		if (OnTouchReleaseAnywhere != null)
			OnTouchReleaseAnywhere(touch);
	}

	/// <summary>
	/// Casts a ray from the main camera through the screen point and gives the nearest collider that can be touched.
	/// </summary>
	static bool RaycastNearest(Vector3 screenPosition, out RaycastHit nearest)
	{
		nearest = new RaycastHit();
		Camera camera = Camera.main;
		if (camera == null)
			return false;

		bool found = false;
		foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(screenPosition)))
		{
			if (hit.collider == null || !hit.collider.enabled)
				continue;
			if (considerOnlyColliderWithScriptAttached && !HasListeningDetector(hit.collider))
				continue;
			if (!found || hit.distance < nearest.distance)
			{
				nearest = hit;
				found = true;
			}
		}
		return found;
	}

	/// <summary>
	/// World position of a drag: the point on the touched object under the finger, or, off the object,
	/// the point under the finger at the depth of the last one.
	/// </summary>
	static Vector3 GetDragWorldPosition(Vector3 screenPosition, GameObject touchedObject)
	{
		Camera camera = Camera.main;
		if (camera == null)
			return lastWorldPosition;

		Ray ray = camera.ScreenPointToRay(screenPosition);
		bool found = false;
		RaycastHit nearest = new RaycastHit();
		foreach (RaycastHit hit in Physics.RaycastAll(ray))
		{
			if (hit.collider != null && hit.collider.enabled && hit.collider.gameObject == touchedObject
				&& (!found || hit.distance < nearest.distance))
			{
				nearest = hit;
				found = true;
			}
		}
		if (found)
			return nearest.point;

		Vector3 planeNormal = camera.transform.forward;
		float denominator = Vector3.Dot(ray.direction, planeNormal);
		if (Mathf.Abs(denominator) < 0.0001f)
			return lastWorldPosition;
		float distance = Vector3.Dot(lastWorldPosition - ray.origin, planeNormal) / denominator;
		return ray.origin + ray.direction * distance;
	}

	static bool HasListeningDetector(Collider collider)
	{
		foreach (UnityInputDetectorBehaviour detector in collider.GetComponents<UnityInputDetectorBehaviour>())
		{
			if (detector.IsListening())
				return true;
		}
		return false;
	}

	bool IsListening()
	{
		return enabled && gameObject.activeInHierarchy;
	}
}
