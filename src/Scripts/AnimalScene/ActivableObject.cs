using UnityEngine;
using System.Collections;

/// <summary>
/// Something on the map that is switched on while the panda is within its range and off when the panda leaves it.
/// </summary>
public class ActivableObject : MonoBehaviour
{
	public float activationDistance = 40f;

	protected bool activated;

	protected virtual void Start()
	{
		StartCoroutine(WatchPandaDistance());
	}

	IEnumerator WatchPandaDistance()
	{
		while (true) {
			if (ZenleTixPostman.zenleTixPostman != null) {
				bool near = Vector3.Distance(transform.position, ZenleTixPostman.zenleTixPostman.pandaPosition.position) <= activationDistance;
				if (near && !activated)
					ActivateObject();
				else if (!near && activated)
					DeactivateObject();
			}
			yield return null;
		}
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
