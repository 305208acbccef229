using UnityEngine;

/// <summary>
/// A blob shadow under a character that fades out while it is in the air and back when it lands.
/// </summary>
public class Shadow : MonoBehaviour
{
	public float fadeTime = 0.3f;

	Vector3 normalScale;

	void Awake()
	{
		normalScale = transform.localScale;
	}

	public void Dissappear()
	{
		LeanTween.scale(gameObject, Vector3.zero, fadeTime);
	}

	public void Appear()
	{
		LeanTween.scale(gameObject, normalScale, fadeTime);
	}
}
