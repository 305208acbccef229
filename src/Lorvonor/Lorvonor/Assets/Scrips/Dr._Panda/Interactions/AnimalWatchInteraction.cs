/// <summary>
/// The zone around an animal: while the panda rides through it, the animal waves at it.
/// </summary>
public class AnimalWatchInteraction : IInteraction
{
	public PostmanAnimal animal;

	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractAnimalWatch(this);
	}

	public override void StopProcessInteractable(IInteractable interactable)
	{
		interactable.StopInteractAnimalWatch();
	}

	public void AnimalWaveAtPanda()
	{
		animal.animalStateMachine.WaveAtPanda();
	}

	public void AnimalStopWaveAtPanda()
	{
		animal.animalStateMachine.StopWaveAtPanda();
	}
}
