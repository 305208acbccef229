/// <summary>
/// The top of a ramp: the panda reaching it takes off with a trick.
/// </summary>
public class RampTopInteraction : IInteraction
{
	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractRampTop();
	}
}
