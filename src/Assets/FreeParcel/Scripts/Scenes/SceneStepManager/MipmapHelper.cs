using UnityEngine;

/// <summary>
/// Sharpens the textures of its renderer while the camera is close (a negative mipmap bias draws the larger
/// mip levels) and gives them back their usual bias when the camera leaves.
/// </summary>
public class MipmapHelper : MonoBehaviour {

	public float highResMipMapBias = -1f;
	public float lowResMipMapBias = 0f;

	public void SwitchToHighResTexture() {
		SetMipMapBias(highResMipMapBias);
	}

	public void SwitchToLowResTexture() {
		SetMipMapBias(lowResMipMapBias);
	}

	void SetMipMapBias(float bias) {
		// Without a renderer, nothing changes.
		if(renderer == null) {
			return;
		}
		foreach(Material material in renderer.sharedMaterials) {
			if(material != null && material.mainTexture != null) {
				// The bias is set on the shared texture, so every material using that texture is
				// affected.
				material.mainTexture.mipMapBias = bias;
			}
		}
	}
}
