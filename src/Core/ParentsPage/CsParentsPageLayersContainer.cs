/*
 * Keeps the serialized layers whose type is available, deactivates the rest, and stacks the kept
 * ones downward in their serialized order. GetBottomPosition gives the world y where the last kept
 * layer ends, which CsParentsPage uses to centre the stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex.ParentsPage
{

	public class CsParentsPageLayersContainer : MonoBehaviour
	{	
		[SerializeField]
		private List<CsParentsPageLayer> layers;

		private List<CsParentsPageLayer> availableLayers;
		
	    
		public void PrepareLayers(List<CsParentsPageLayerType> availableLayerTypes)
		{
			availableLayers = PrepareAvailableLayers(availableLayerTypes);
			ArrangeLayerPositions(availableLayers);
		}

		private List<CsParentsPageLayer> PrepareAvailableLayers(List<CsParentsPageLayerType> availableLayerTypes)
		{
			List<CsParentsPageLayer> availableLayers = new List<CsParentsPageLayer>();
			foreach(CsParentsPageLayer layer in layers)
			{
				bool isLayerAvailable = availableLayerTypes.Contains(layer.GetLayerType());
				if(isLayerAvailable)
				{
					availableLayers.Add(layer);
				}
				else
				{
					layer.DisableLayer();
				}
			}
			
			return (availableLayers);
		}

		private void ArrangeLayerPositions(List<CsParentsPageLayer> layers)
		{
			CsParentsPageLayer lastLayer = null;

			foreach(CsParentsPageLayer layer in layers)
			{
				Vector3 localPosition = Vector3.zero;

				bool hasLastLayer = (lastLayer != null);
				if(hasLastLayer)
				{
					Vector3 lastLayerLocalPosition = lastLayer.transform.localPosition;
					float lastLayerHeight = lastLayer.GetLayerHeight();

					// Example: heights 2 and 1.5 place three layers at local y 0, -2 and -3.5,
					// each starting where the one above ends.
					localPosition = CsVectorHelper.ModifyY(lastLayerLocalPosition, lastLayerLocalPosition.y - lastLayerHeight);
				}

				layer.transform.localPosition = localPosition;
									
				lastLayer = layer;
			}
		}

		public float GetBottomPosition()
		{
			float bottomPosition = transform.position.y;
			
			// Before PrepareLayers, or with no kept layers, the container's own y is returned.
			if(availableLayers != null)
			{
				int layersCount = availableLayers.Count;
				bool hasLayers = (layersCount > 0);
				if(hasLayers) 
				{
					CsParentsPageLayer lastLayer = availableLayers[layersCount - 1];
					float lastLayerHeight = lastLayer.GetLayerHeight();
					bottomPosition = lastLayer.transform.position.y - lastLayerHeight;
				}
			}
			
			return (bottomPosition);
		}
	}

}
