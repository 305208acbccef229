using UnityEngine;

/// <summary>
/// Draws its object's renderer in a given order (particles over the ground).
/// </summary>
public class SetRenderOrder : MonoBehaviour
{
	public void SetRenderingOrder(int order)
	{
		GetComponent<Renderer>().sortingOrder = order;
	}
}
