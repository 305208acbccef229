using LorleMex;
using UnityEngine;
using static Host.SceneKit;

namespace Host.Scenes
{
	/// The additive "PromoPage" scene the overlay loads: the on-screen promotion page and its close button.
	public static class PromoPageScene
	{
		public static void Build()
		{
			GameObject promo = Object("PromoPage");
			GameObject page = Object("PromoPanel", promo.transform, new Vector3(0f, 0f, -6.5f));
			GameObject close = Object("PromoClose", page.transform, new Vector3(4f, 3f, 0f));
			Box(close, new Vector3(1f, 1f, 0.2f));
			close.AddComponent<CsUnityInputDetectorBehaviour>();
			close.AddComponent<CsBackButtonListener>();
			Add<CsPromoPage>(promo, "page", page, "closeButton", close.GetComponent<CsUnityInputDetectorBehaviour>());
		}
	}
}
