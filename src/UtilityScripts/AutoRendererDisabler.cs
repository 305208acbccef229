using UnityEngine;

// disable mesh renderers in game, they are available in the cineAnim scene
public class AutoRendererDisabler : MonoBehaviour {

    [SerializeField]
    private bool disableChildRenderers = false;

	void Start () {
        // In case the meshrenderer has already been instantiated with an enabled state, force disable at start
        if (renderer != null)
        {
            renderer.enabled = false;
        }

        // Disable all the child mesh renderers
        if (disableChildRenderers) 
        {
	        // Only MeshRenderers among the children are disabled; the object's own renderer above
	        // is disabled whatever its type.
	        foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>())
	        {
	            renderer.enabled = false;
	        }
        }
	}
}
