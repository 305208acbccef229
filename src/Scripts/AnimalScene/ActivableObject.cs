using UnityEngine;

/// <summary>
/// Something on the map that is switched on while the panda is within its range and off when the panda leaves it.
/// </summary>
public class ActivableObject : MonoBehaviour
{
	public float activationDistance = 40f;

	protected bool activated;

	bool watching;

	protected virtual void Start()
	{
		watching = true;
	}

	// Checked each frame in LateUpdate, not in a coroutine or Invoke: subclasses stop all of theirs (StopAllCoroutines, CancelInvoke)
	void LateUpdate()
	{
		if (!watching || ZenleTixPostman.zenleTixPostman == null)
			return;
		bool near = Vector3.Distance(transform.position, ZenleTixPostman.zenleTixPostman.pandaPosition.position) <= activationDistance;
		if (near && !activated)
			ActivateObject();
		else if (!near && activated)
			DeactivateObject();
	}

	public virtual void ActivateObject()
	{
		activated = true;
	}

	public virtual void DeactivateObject()
	{
		activated = false;
	}
}
