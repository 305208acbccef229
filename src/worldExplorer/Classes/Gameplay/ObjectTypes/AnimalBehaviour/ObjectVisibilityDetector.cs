using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tells when its object comes into or goes out of the view of the cameras that observe it.
/// </summary>
public class ObjectVisibilityDetector : MonoBehaviour
{
	public event NotifyVisibility OnVisible;
	public event NotifyVisibility OnInvisible;

	List<Camera> observers = new List<Camera>();
	bool visible;

	public void AddObserver(Camera observer)
	{
		if (observer != null && !observers.Contains(observer))
			observers.Add(observer);
	}

	void LateUpdate()
	{
		bool seen = false;
		foreach (Camera observer in observers) {
			Vector3 point = observer.WorldToViewportPoint(transform.position);
			if (point.z > 0f && point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f)
				seen = true;
		}
		if (seen == visible)
			return;
		visible = seen;
		NotifyVisibility notify = visible ? OnVisible : OnInvisible;
		if (notify != null)
			notify();
	}
}
