using UnityEngine;

/// <summary>
/// A zone of the map the panda touches: it hands the panda's state to the Interact call of its kind.
/// </summary>
public class IInteraction : MonoBehaviour
{
	public virtual void ProcessInteractable(IInteractable interactable)
	{
	}

	public virtual void StopProcessInteractable(IInteractable interactable)
	{
	}
}
