/// <summary>
/// The spot by an animal where the panda hands over the animal's mail.
/// </summary>
public class AnimalMailInteraction : IInteraction
{
	public PostmanAnimal animalReceiver;

	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractAnimalMail(this);
	}
}
