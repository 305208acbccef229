/*
 * Replaces the main texture of this object's renderer material.
 */
using UnityEngine;

public class StampModel : MonoBehaviour
{
	public void AssignTexture (Texture2D texture)
	{
		renderer.material.mainTexture = texture;
	}
}
