/*
 * Builds the parents page from the connector obtained from CsMainScreenOverlay. Awake disables the
 * layers the connector and platform don't support, wires every active ICsOpenable child to
 * OpenOpenable, and binds each toggle to a connector setter with its current value. Start then
 * positions the layer container. Openables run only while the info pop-up isn't covering the
 * screen. Promotion, in-app purchase and custom toggle changes also go to tracking; music and
 * sound don't.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex.ParentsPage
{

	public class CsParentsPage : MonoBehaviour
	{
		private ICsConnector connector;

		[SerializeField]
		private CsParentsPageLayersContainer layerContainer;

		[SerializeField]
		private CsInfoPopUpScreen infoPopUpScreen;

		[SerializeField]
		private BoxCollider pageContentBounds;


		private void Awake()
	    {
			connector = CsMainScreenOverlay.GetConnector();

			// Layers go first because the Unity child lookups in PrepareOpenables and
			// PrepareToggles skip inactive objects, so openables and toggles inside disabled
			// layers are never wired.
			PrepareLayers();
			PrepareOpenables();
			PrepareToggles();
        }
				
		private void Start()
		{
			// Runs in Start, after Awake has arranged the layers, because centring measures the
			// last available layer's position.
			AlignLayerContainer();
		}

		private void AlignLayerContainer()
		{
			MoveLayerContainerToTop();
			AlignLayerContainerToCenter();
		}

		private void MoveLayerContainerToTop()
		{
			Vector3 newPosition = layerContainer.transform.position;
			float topPosition = pageContentBounds.bounds.max.y;
			newPosition = CsVectorHelper.ModifyY(newPosition, topPosition);
			layerContainer.transform.position = newPosition;
		}

		private void AlignLayerContainerToCenter()
		{
			Vector3 newPosition = layerContainer.transform.position;
			// This holds the lower edge of the content bounds.
			float topPosition = pageContentBounds.bounds.min.y;
			float bottomPosition = layerContainer.GetBottomPosition();
			// Example: with bounds from -5 to 5 the container moves to 5. Layers 6 tall end at -1,
			// leaving 4 below them, so the container drops by 2 to 3 and the layers span 3 to -3.
			float availableSpaceForLayers = bottomPosition - topPosition;
			float centeredOffset = availableSpaceForLayers / 2.0f;
			newPosition = CsVectorHelper.ModifyY(newPosition, newPosition.y - centeredOffset);
			layerContainer.transform.position = newPosition;
		}

		/* page logic */

		private void PrepareLayers()
		{
			List<CsParentsPageLayerType> availableLayerTypes = GetAvailableLayerTypes();
			layerContainer.PrepareLayers(availableLayerTypes);
		}

		private List<CsParentsPageLayerType> GetAvailableLayerTypes()
		{
			List<CsParentsPageLayerType> availableLayerTypes = new List<CsParentsPageLayerType>();

			// Default is always present and the others need a connector; the order here doesn't
			// matter, because the container keeps its serialized layer order.
			availableLayerTypes.Add(CsParentsPageLayerType.Default);

			bool isConnectorSet = (connector != null);
			if(isConnectorSet)
			{
				bool hasSoundSettings = connector.HasSoundSettings();
				if(hasSoundSettings)
				{
					availableLayerTypes.Add(CsParentsPageLayerType.SoundSettings);
				}

				// In-app purchase depends on the platform data, not on the connector.
				bool hasIAPEnabled = PlatformChecker.GetData().iapEnabled;
				if(hasIAPEnabled)
				{
					availableLayerTypes.Add(CsParentsPageLayerType.InAppPurchase);
				}

				bool hasCustomToggle = connector.HasCustomToggle();
				if(hasCustomToggle)
				{
					availableLayerTypes.Add(CsParentsPageLayerType.CustomToggle);
				}
			}

			return (availableLayerTypes);
		}

		private void PrepareOpenables()
		{
			ICsOpenable[] openables = ConvertToArray<ICsOpenable>(GetComponentsInChildren(typeof(ICsOpenable)));
			foreach(ICsOpenable openable in openables)
			{
				openable.Open += OpenOpenable;
			}
		}

		private T[] ConvertToArray<T>(System.Collections.IList list)
		{
			T[] array = new T[list.Count];
			// Arrays implement IList, so the Component[] from GetComponentsInChildren is copied
			// element by element into a T[].
			list.CopyTo(array, 0);
			
			return (array);
		}
		
		private void PrepareToggles()
		{
			bool isConnectorSet = (connector != null);
			if(isConnectorSet)
			{
				PrepareToggle<CsParentsPagePromotionToggle>(OnPromotionToggle, connector.GetShowPromotion());
				PrepareToggle<CsParentsPageMusicToggle>(OnMusicToggle, connector.GetMusicEnabled());
				PrepareToggle<CsParentsPageSoundToggle>(OnSoundToggle, connector.GetSoundEnabled());
				PrepareToggle<CsParentsPageInAppPurchaseToggle>(OnInAppPurchaseToggle, connector.GetInAppPurchaseEnabled());
				PrepareToggle<CsParentsPageCustomToggle>(OnCustomToggle, connector.GetCustomToggleEnabled());
			}
			else
			{
				// Without a connector no toggle is bound, so none of the handlers below can reach
				// a null connector.
				CsLogger.Log("CrossPromotion -> Unable to preapre page. Connector is null.");
			}
		}
		
		private void PrepareToggle<T>(CsParentsPageOptionToggleButton.CsOptionToggleButtonHandler handler, bool toggleIsOn)
			where T : CsParentsPageOptionToggleButton
		{
			T toggle = GetComponentInChildren<T>();
			// A toggle missing from the active hierarchy, for example inside a disabled layer, is
			// skipped.
			bool isToggleAvailable = (toggle != null);
			if(isToggleAvailable)
			{
				toggle.OnButtonToggled += handler;
				toggle.Toggle(toggleIsOn);
			}
		}
		
		private bool AssertEmptyScreen()
		{
			// Only the info pop-up is checked; the main overlay isn't consulted here.
			bool isEmptyScreen = !infoPopUpScreen.IsScreenCovering();
			return (isEmptyScreen);
		}


		private void LogPromotionToggleEvent(CsParentsPageOptionToggleButton promotionToggle)
		{
			LogToggleEvent(CsTrackingEvents.ParentsPromoToggle, promotionToggle.IsOn());
		}

		private void LogInAppPurchaseToggleEvent(CsParentsPageOptionToggleButton inAppPurchaseToggle)
		{
			LogToggleEvent(CsTrackingEvents.ParentsInAppPurchaseToggle, inAppPurchaseToggle.IsOn());
		}

		private void LogCustomToggleEvent(CsParentsPageOptionToggleButton customToggle)
		{
			LogToggleEvent(CsTrackingEvents.ParentsCustomToggle, customToggle.IsOn());
		}

		private void LogToggleEvent(CsTrackingEvents toggleEvent, bool isOn)
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			// A single parameter whose value is bool.ToString, that is "True" or "False".
			parameters.Add(CsTrackingParams.On.ToString(), isOn.ToString());
			CsTracking.LogEvent(toggleEvent.ToString(), parameters);
		}


		/* interaction logic */

		private void OpenOpenable(ICsOpenable openable)
		{
			if(AssertEmptyScreen())
			{
				// Buttons only raise Open and the page decides here whether OnOpen runs, so the
				// home and info buttons are ignored while the info pop-up covers the page.
				openable.OnOpen();
			}
		}
		
		private void OnPromotionToggle(CsParentsPageOptionToggleButton promotionToggle)
		{
			connector.SetShowPromotion(promotionToggle.IsOn());
			
			LogPromotionToggleEvent(promotionToggle);
		}

		private void OnInAppPurchaseToggle(CsParentsPageOptionToggleButton inAppPurchaseToggle)
		{
			connector.SetInAppPurchaseEnabled(inAppPurchaseToggle.IsOn());

			LogInAppPurchaseToggleEvent(inAppPurchaseToggle);
		}

		private void OnCustomToggle(CsParentsPageOptionToggleButton customToggle)
		{
			connector.SetCustomToggleEnabled(customToggle.IsOn());

			LogCustomToggleEvent(customToggle);
		}

		private void OnMusicToggle(CsParentsPageOptionToggleButton musicToggle)
		{
			connector.SetMusicEnabled(musicToggle.IsOn());
		}
		
		private void OnSoundToggle(CsParentsPageOptionToggleButton soundToggle)
		{
			connector.SetSoundEnabled(soundToggle.IsOn());
		}
	}

}
