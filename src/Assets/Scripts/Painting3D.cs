using UnityEngine;

/// <summary>
/// Paints on the texture of its object, at the point of the object seen from the main camera behind a world point:
/// lines with a brush (stamp), lines that bring the texture back as it was before any painting (enableRestoring),
/// and images at a texel. The object's box collider spans the texture. The pixels are drawn by the
/// NativeTextureDrawer it adds beside itself.
/// </summary>
public class Painting3D : MonoBehaviour {

	/// <summary>
	/// The painting also changes the texture's alpha (else the texture keeps its own).
	/// </summary>
	public bool modifyAlpha;

	/// <summary>
	/// RestoreLineTo does nothing unless this is set.
	/// </summary>
	public bool enableRestoring;

	/// <summary>
	/// The brush: its colours are painted, its alpha says how much.
	/// </summary>
	public Texture2D stamp;

	NativeTextureDrawer drawer;
	Vector2 lastTexel;

	void Awake()
	{
		drawer = gameObject.AddComponent<NativeTextureDrawer>();
	}

	/// <summary>
	/// The next line starts at the texel under the point.
	/// </summary>
	public void MoveTo(Vector3 worldPoint)
	{
		TexelUnder(worldPoint, out lastTexel);
	}

	public void LineTo(Vector3 worldPoint)
	{
		Line(worldPoint, false);
	}

	public void RestoreLineTo(Vector3 worldPoint)
	{
		if (enableRestoring)
			Line(worldPoint, true);
	}

	/// <summary>
	/// Prints the image centred on the texel.
	/// </summary>
	public void ImageAtTexel(Texture2D image, Vector2 texel)
	{
		drawer.Draw(image, texel, false, modifyAlpha);
		drawer.Apply();
	}

	/// <summary>
	/// The brush is pressed every quarter of its size from the last texel to the one under the point.
	/// </summary>
	void Line(Vector3 worldPoint, bool restore)
	{
		Vector2 texel;
		if (stamp == null || !TexelUnder(worldPoint, out texel))
			return;

		// For a 32x64 stamp the step is 8, so texels 20 apart give count 3. The stamp is then
		// pressed 4 times, at 0, 1/3, 2/3 and 1. The step is never under 1 texel.
		float step = Mathf.Max(1f, Mathf.Min(stamp.width, stamp.height) / 4f);
		int count = Mathf.CeilToInt(Vector2.Distance(lastTexel, texel) / step);
		for (int i = 0; i <= count; i++)
			drawer.Draw(stamp, Vector2.Lerp(lastTexel, texel, count == 0 ? 1f : (float)i / count), restore, modifyAlpha);
		drawer.Apply();
		// The next line continues from here.
		lastTexel = texel;
	}

	bool TexelUnder(Vector3 worldPoint, out Vector2 texel)
	{
		// On a miss, texel keeps lastTexel and false is returned, so Line draws nothing.
		texel = lastTexel;
		BoxCollider box = collider as BoxCollider;
		Vector3 eye = Camera.main.transform.position;
		RaycastHit hit;
		if (box == null || !box.Raycast(new Ray(eye, worldPoint - eye), out hit, Mathf.Infinity))
			return false;

		Vector3 local = transform.InverseTransformPoint(hit.point) - box.center;
		// The box spans -0.5..0.5 of its size on local x and y, which maps to 0..width and
		// 0..height. Local z is ignored.
		texel = new Vector2((local.x / box.size.x + 0.5f) * drawer.width, (local.y / box.size.y + 0.5f) * drawer.height);
		return true;
	}
}
