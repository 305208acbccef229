/// <summary>
/// The edge of the post office's area: the panda riding through it has left the area.
/// </summary>
public class PostOfficeAreaExitInteraction : IInteraction
{
	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractPostOfficeAreaExit();
	}
}
