using UnityEngine;

/// <summary>
/// Hides and shows every renderer under its object.
/// </summary>
public class RendererHider : MonoBehaviour
{
	public void HideRenderers()
	{
		SetRenderers(false);
	}

	public void ShowRenderers()
	{
		SetRenderers(true);
	}

	void SetRenderers(bool visible)
	{
		foreach (Renderer aRenderer in GetComponentsInChildren<Renderer>(true))
			aRenderer.enabled = visible;
	}
}
