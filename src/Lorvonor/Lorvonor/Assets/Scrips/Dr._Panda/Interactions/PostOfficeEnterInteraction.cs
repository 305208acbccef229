/// <summary>
/// The post office's entrance: the panda stopping there (after leaving the post office's area once) goes in.
/// </summary>
public class PostOfficeEnterInteraction : IInteraction
{
	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractPostOfficeEnter();
	}
}
