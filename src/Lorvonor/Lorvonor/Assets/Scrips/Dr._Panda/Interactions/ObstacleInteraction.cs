/// <summary>
/// An obstacle the scooter bumps into; its type names the hit sound ("hit_" + type).
/// </summary>
public class ObstacleInteraction : IInteraction
{
	public enum ObstacleType
	{
		Stone,
		Wood,
		Metal,
		Tree
	}

	public ObstacleType obstacleType;

	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractObstacle(this);
	}
}
