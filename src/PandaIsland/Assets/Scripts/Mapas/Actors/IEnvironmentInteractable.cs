/// <summary>
/// An activable thing of the map that reacts to the environment (a river it falls into).
/// </summary>
public class IEnvironmentInteractable : ActivableObject
{
	public virtual void OnEnteredRiver(River river)
	{
	}
}
