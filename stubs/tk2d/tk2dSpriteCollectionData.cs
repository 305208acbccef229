// Stand-in for tk2dSpriteCollectionData (2D Toolkit sprite collection asset): the sprites' names, in id order.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	[SerializeField]
	private string[] spriteNames;

	/// <summary>The index of the named sprite, or 0 (tk2d's default) when there is none.</summary>
	public int GetSpriteIdByName(string name)
	{
		int id = spriteNames == null ? -1 : System.Array.IndexOf(spriteNames, name);
		return id < 0 ? 0 : id;
	}
}
