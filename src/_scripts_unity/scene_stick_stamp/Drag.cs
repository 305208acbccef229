using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets the finger drag its object: a touch on the object's collider starts the drag, the object then follows the
/// finger on the drag surfaces (colliders) and the release ends the drag, wherever it happens.
/// </summary>
[RequireComponent (typeof(UnityInputDetectorBehaviour))]
public class Drag : MonoBehaviour {

	public delegate void DragHandler(Drag drag);
	public event DragHandler OnDragStart;
	public event DragHandler OnDragEnd;

	/// <summary>
	/// The surfaces the object slides on under the finger.
	/// </summary>
	public List<Collider> colliders = new List<Collider>();

	bool dragging;

	void Start ()
	{
		UnityInputDetectorBehaviour input = GetComponent<UnityInputDetectorBehaviour>();
		input.OnTouch += HandleOnTouch;
		input.OnTouchRelease += HandleOnTouchRelease;
	}

	void HandleOnTouch (UnityInputDetectorTouch touch)
	{
		dragging = true;
		if (OnDragStart != null)
			OnDragStart(this);
	}

	void HandleOnTouchRelease (UnityInputDetectorTouch touch)
	{
		if (!dragging)
			return;
		dragging = false;
		if (OnDragEnd != null)
			OnDragEnd(this);
	}

	void Update ()
	{
		if (!dragging)
			return;
		foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition)))
		{
			if (colliders.Contains(hit.collider))
			{
				transform.position = hit.point;
				return;
			}
		}
	}
}
