/*
 * One row of the parents page, tagged with a layer type. Its height is the local y size of the
 * required BoxCollider, and disabling it deactivates its game object.
 */
using UnityEngine;

namespace LorleMex.ParentsPage
{

	[RequireComponent(typeof(BoxCollider))]
	public class CsParentsPageLayer : MonoBehaviour
	{
		[SerializeField]
		private CsParentsPageLayerType layerType;

		
		public CsParentsPageLayerType GetLayerType()
		{
			return (layerType);
		}

		public float GetLayerHeight()
		{
			float layerHeight = GetComponent<BoxCollider>().size.y;
			return layerHeight;
		}

		public void DisableLayer()
		{
			gameObject.SetActive(false);
		}
	}

}
