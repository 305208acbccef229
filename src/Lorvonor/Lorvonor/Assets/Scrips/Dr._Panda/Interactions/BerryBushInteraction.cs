using UnityEngine;

/// <summary>
/// A berry bush: greeted by the passing panda, it drops its berries (children with a Rigidbody) once.
/// </summary>
public class BerryBushInteraction : IInteraction
{
	Rigidbody[] berries;
	bool dropped;

	public void Init()
	{
		berries = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody berry in berries)
			berry.isKinematic = true;
	}

	public override void ProcessInteractable(IInteractable interactable)
	{
		if (enabled)
			interactable.InteractBerryBush(this);
	}

	public void PlayDropBerries()
	{
		if (dropped || berries == null)
			return;
		dropped = true;
		foreach (Rigidbody berry in berries)
			berry.isKinematic = false;
	}
}
