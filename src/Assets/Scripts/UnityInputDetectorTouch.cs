using UnityEngine;

/// <summary>
/// One touch (or mouse click) as UnityInputDetectorBehaviour hands it to its listeners.
/// </summary>
public class UnityInputDetectorTouch {

	/// <summary>
	/// Screen position of the touch, in pixels.
	/// </summary>
	public Vector2 position;

	/// <summary>
	/// World position of the touch: the point where the camera ray hit the collider.
	/// </summary>
	public Vector3 worldPosition;

	public UnityInputDetectorTouch(Vector2 position, Vector3 worldPosition)
	{
		this.position = position;
		this.worldPosition = worldPosition;
	}
}
