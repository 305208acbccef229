// Stand-in for tk2dBaseSprite (2D Toolkit sprite asset): color (shown as the renderer's material color), spriteId,
// GetSpriteIdByName from the sprite's collection.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	private tk2dSpriteCollectionData collection;
	[SerializeField]
	private Color _color = new Color(1f, 1f, 1f, 1f);
	[SerializeField]
	private int _spriteId;

	public Color color
	{
		get { return _color; }
		set
		{
			_color = value;
			Renderer spriteRenderer = renderer;
			if (spriteRenderer != null && spriteRenderer.material != null)
			{
				spriteRenderer.material.color = value;
			}
		}
	}

	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	/// <summary>The id of the named sprite in this sprite's collection (0 if the collection lacks it, as tk2d), -1 without a collection.</summary>
	public int GetSpriteIdByName(string name)
	{
		return collection != null ? collection.GetSpriteIdByName(name) : -1;
	}
}
