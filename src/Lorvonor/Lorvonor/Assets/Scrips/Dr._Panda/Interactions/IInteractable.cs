/// <summary>
/// What the panda's interaction zones talk to: the panda's current state. Each Interact call does nothing
/// unless the state overrides it.
/// </summary>
public class IInteractable
{
	public virtual void InteractObstacle(ObstacleInteraction obstacleInteraction){}
	public virtual void InteractTree(TreeInteraction tree){}
	public virtual void InteractAnimalMail(IInteraction interaction){}
	public virtual void InteractAnimalWatch(IInteraction interaction){}
	public virtual void StopInteractAnimalWatch(){}
	public virtual void InteractBerryBush(IInteraction interaction){}
	public virtual void InteractRamp(IInteraction interaction){}
	public virtual void InteractRampTop(){}
	public virtual void InteractPostOfficeSpot(){}
	public virtual void InteractPostOfficeEnter(){}
	public virtual void InteractPostOfficeAreaExit(){}
}
