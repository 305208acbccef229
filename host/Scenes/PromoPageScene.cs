using LorleMex;
using UnityEngine;
using static Host.SceneKit;

namespace Host.Scenes
{
	/// The "PromoPage" scene: the promotion page, its text and its close button, with a camera of its own inside the
	/// page. The overlay loads it additively (the page then waits hidden over the intro, and its camera sees what the
	/// intro's does); CustomCsConnector.OpenPromoPage loads it as a level (the page is then the whole screen).
	public static class PromoPageScene
	{
		public static void Build()
		{
			GameObject promo = Object("PromoPage");
			GameObject page = Object("PromoPanel", promo.transform, new Vector3(0f, 0f, -6.5f));
			GameObject camera = Object("PromoCamera", page.transform, new Vector3(0f, 0f, -3.5f));
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().depth = 1f;
			TextMesh text = Object("PromoText", page.transform, new Vector3(0f, 1f, 0f)).AddComponent<TextMesh>();
			text.text = "More apps";
			GameObject close = Object("PromoClose", page.transform, new Vector3(4f, 3f, 0f));
			Box(close, new Vector3(1f, 1f, 0.2f));
			close.AddComponent<CsUnityInputDetectorBehaviour>();
			close.AddComponent<CsBackButtonListener>();
			Add<CsPromoPage>(promo, "page", page, "promoText", text, "closeButton", close.GetComponent<CsUnityInputDetectorBehaviour>());
		}
	}
}
