using UnityEngine;

/// <summary>
/// Base of the game's level loaders: tells who listens (the music) that a load sequence starts.
/// </summary>
public class CustomLoader : MonoBehaviour
{
	public delegate void CustomLoaderEvent(CustomLoader loader);
	public static event CustomLoaderEvent OnStartLoadSequence;

	protected void StartLoadSequence()
	{
		if (OnStartLoadSequence != null)
		{
			OnStartLoadSequence(this);
		}
	}
}
