/// <summary>
/// The spot in front of the post office.
/// </summary>
public class PostOfficeSpotInteraction : IInteraction
{
	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractPostOfficeSpot();
	}
}
