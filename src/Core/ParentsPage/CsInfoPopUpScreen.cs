using UnityEngine;

namespace LorleMex.ParentsPage
{

	/// <summary>
	/// The info popup of the parents page, shown over the page until its close button or the back button closes it.
	/// The page's buttons wait while it covers the screen, also in the frame it closes (the back button that
	/// closed it must not go on to leave the page).
	/// </summary>
	public class CsInfoPopUpScreen : MonoBehaviour, ICsScreenCoverable
	{
		[SerializeField]
		private GameObject infoPopUp;
		[SerializeField]
		private CsUnityInputDetectorBehaviour closeButton;

		private bool isShown;
		private int hideFrame = -1;


		private void Start()
		{
			closeButton.OnTouchRelease += OnTouchCloseButton;
			closeButton.GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnTouchBackButton;

			infoPopUp.SetActive(isShown);
		}


		private void OnTouchCloseButton(CsUnityInputDetectorTouch touch)
		{
			HideInfoPopUp();
		}

		private void OnTouchBackButton(CsBackButtonListener backButtonListener)
		{
			HideInfoPopUp();
		}


		public void ShowInfoPopUp()
		{
			isShown = true;
			infoPopUp.SetActive(true);
		}

		private void HideInfoPopUp()
		{
			if(isShown)
			{
				isShown = false;
				hideFrame = Time.frameCount;
				infoPopUp.SetActive(false);
			}
		}


		/* interface logic */

		public bool IsScreenCovering()
		{
			bool isScreenCovering = (isShown || hideFrame == Time.frameCount);
			return (isScreenCovering);
		}
	}

}
