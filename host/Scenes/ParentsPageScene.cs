using System.Collections.Generic;
using LorleMex;
using LorleMex.ParentsPage;
using UnityEngine;
using static Host.SceneKit;

namespace Host.Scenes
{
	/// The "parentspage" scene PostmanLoader loads after the parents lock: the page with its layers (info and
	/// home; music and sound; in-app purchase; custom toggle), each layer's top at its origin and its height the
	/// y size of its box, laid out unstacked for the page to stack; and the info popup over the page.
	public static class ParentsPageScene
	{
		public static void Build()
		{
			MainCamera(new Vector3(0f, 0f, -10f), Vector3.zero);

			GameObject page = Object("ParentsPage");
			BoxCollider content = Box(Object("PageContent", page.transform, new Vector3(0f, 0f, 1f)), new Vector3(12f, 9f, 0.1f));

			GameObject container = Object("Layers", page.transform);
			GameObject defaultLayer = Layer("DefaultLayer", container.transform, CsParentsPageLayerType.Default, 2f);
			GameObject info = Button("InfoButton", defaultLayer.transform, -3f, -1f);
			GameObject home = Button("HomeButton", defaultLayer.transform, 3f, -1f);
			home.AddComponent<CsBackButtonListener>();
			home.AddComponent<CsParentsPageHomeButton>();
			GameObject sound = Layer("SoundSettingsLayer", container.transform, CsParentsPageLayerType.SoundSettings, 2f);
			Toggle<CsParentsPageMusicToggle>("MusicToggle", sound.transform, -2f);
			Toggle<CsParentsPageSoundToggle>("SoundToggle", sound.transform, 2f);
			GameObject iap = Layer("InAppPurchaseLayer", container.transform, CsParentsPageLayerType.InAppPurchase, 1.5f);
			Toggle<CsParentsPageInAppPurchaseToggle>("InAppPurchaseToggle", iap.transform, 0f);
			GameObject custom = Layer("CustomToggleLayer", container.transform, CsParentsPageLayerType.CustomToggle, 1.5f);
			Toggle<CsParentsPageCustomToggle>("CustomToggle", custom.transform, 0f);
			CsParentsPageLayersContainer layers = Add<CsParentsPageLayersContainer>(container, "layers", new List<CsParentsPageLayer> {
				defaultLayer.GetComponent<CsParentsPageLayer>(), sound.GetComponent<CsParentsPageLayer>(),
				iap.GetComponent<CsParentsPageLayer>(), custom.GetComponent<CsParentsPageLayer>() });

			CsInfoPopUpScreen infoScreen = InfoPopUp(page.transform);
			Add<CsParentsPageInfoButton>(info, "infoPopUpScreen", infoScreen);

			Add<CsParentsPage>(page, "layerContainer", layers, "infoPopUpScreen", infoScreen, "pageContentBounds", content);
		}

		static GameObject Layer(string name, Transform container, CsParentsPageLayerType type, float height)
		{
			GameObject layer = Object(name, container);
			BoxCollider box = Box(layer, new Vector3(11f, height, 0.1f));
			box.center = new Vector3(0f, -height / 2f, 0f);
			Add<CsParentsPageLayer>(layer, "layerType", type);
			return layer;
		}

		/// A touchable object in front of its layer: a collider and the framework's touch detector.
		static GameObject Button(string name, Transform parent, float x, float y, float z = -0.2f)
		{
			GameObject button = Object(name, parent, new Vector3(x, y, z));
			Box(button, new Vector3(1.5f, 1f, 0.2f));
			button.AddComponent<CsUnityInputDetectorBehaviour>();
			return button;
		}

		/// A toggle, its mark (shown while on) hidden until the page sets it.
		static void Toggle<T>(string name, Transform layer, float x) where T : CsParentsPageOptionToggleButton
		{
			GameObject toggle = Button(name, layer, x, -1f);
			GameObject mark = Object("OnMark", toggle.transform, new Vector3(0f, 0f, -0.1f));
			mark.AddComponent<MeshRenderer>();
			mark.SetActive(false);
			Add<T>(toggle, "onMark", mark);
		}

		/// The info popup: a shadow over the whole page taking its touches, the text and the close button.
		static CsInfoPopUpScreen InfoPopUp(Transform page)
		{
			GameObject screen = Object("InfoPopUpScreen", page);
			GameObject popUp = Object("InfoPopUp", screen.transform, new Vector3(0f, 0f, -2f));
			Box(popUp, new Vector3(20f, 15f, 0.1f));
			popUp.AddComponent<CsUnityInputDetectorBehaviour>();
			TextMesh text = Object("InfoText", popUp.transform, new Vector3(0f, 1f, -0.1f)).AddComponent<TextMesh>();
			text.text = "Panda Postman\nSettings for parents";
			GameObject close = Button("InfoClose", popUp.transform, 4f, 3f);
			close.AddComponent<CsBackButtonListener>();
			return Add<CsInfoPopUpScreen>(screen, "infoPopUp", popUp, "closeButton", close.GetComponent<CsUnityInputDetectorBehaviour>());
		}
	}
}
