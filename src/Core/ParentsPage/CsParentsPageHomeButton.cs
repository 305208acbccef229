/*
 * Home button of the parents page: a touch release or the back button raises Open, and
 * CsParentsPage calls OnOpen only when the screen is free. OnOpen logs the exit and asks the
 * connector to close the parents page.
 */
using UnityEngine;

namespace LorleMex.ParentsPage
{

	public class CsParentsPageHomeButton : MonoBehaviour, ICsOpenable
	{
		public event ICsOpenableHandler Open;


		private void Start()
		{
			GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
			GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnTouchBackButton;
		}

		
		private void OnTouchRelease(CsUnityInputDetectorTouch touch)
		{
			HomeButtonPressed();
		}

		private void OnTouchBackButton(CsBackButtonListener backButtonListener)
		{
			HomeButtonPressed();
		}


		private void HomeButtonPressed()
		{
			if(Open != null)
			{
				Open(this);
			}
		}


		/* interface logic */

		public void OnOpen()
		{
			CsTracking.LogEvent(CsTrackingEvents.ParentsExit.ToString());

			CsMainScreenOverlay.GetConnector().CloseParentsPage();
		}
	}

}
