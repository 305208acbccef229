using UnityEngine;

/// <summary>
/// Draws into the Texture2D of its object's material: a brush image blended in by its alpha, or, restoring,
/// the pixels the texture had before its first drawing, blended back by the brush's alpha.
/// </summary>
public class NativeTextureDrawer : MonoBehaviour {

	Texture2D texture;
	Color32[] pixels;
	Color32[] originalPixels;

	public int width { get { Load(); return texture.width; } }

	public int height { get { Load(); return texture.height; } }

	/// <summary>
	/// Blends the image in, centred on the texel (x, y); the pixels show once applied.
	/// </summary>
	public void Draw(Texture2D image, Vector2 centre, bool restore, bool modifyAlpha)
	{
		Load();
		Color32[] brush = image.GetPixels32();
		int left = Mathf.RoundToInt(centre.x - image.width / 2f);
		int bottom = Mathf.RoundToInt(centre.y - image.height / 2f);
		for (int y = 0; y < image.height; y++)
		{
			for (int x = 0; x < image.width; x++)
			{
				int tx = left + x, ty = bottom + y;
				Color32 b = brush[y * image.width + x];
				if (tx < 0 || ty < 0 || tx >= texture.width || ty >= texture.height || b.a == 0)
					continue;

				int i = ty * texture.width + tx;
				Color32 c = Color32.Lerp(pixels[i], restore ? originalPixels[i] : b, b.a / 255f);
				if (!modifyAlpha)
					c.a = pixels[i].a;
				pixels[i] = c;
			}
		}
	}

	public void Apply()
	{
		texture.SetPixels32(pixels);
		texture.Apply();
	}

	/// <summary>
	/// Takes the material's texture (again when it changed) and keeps its pixels as they are for restoring.
	/// </summary>
	void Load()
	{
		Texture2D current = renderer.material.mainTexture as Texture2D;
		if (current == texture)
			return;

		texture = current;
		pixels = texture.GetPixels32();
		originalPixels = texture.GetPixels32();
	}
}
