/// <summary>
/// The foot of a ramp: the panda riding onto it (facing it) engages the ramp.
/// </summary>
public class RampInteraction : IInteraction
{
	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractRamp(this);
	}
}
