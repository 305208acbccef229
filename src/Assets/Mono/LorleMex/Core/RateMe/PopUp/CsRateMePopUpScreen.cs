/*
 * Shows the rate-me pop-up right after the rate-me button finishes animating in, but only when
 * CsRateMeManager says it is time and nothing covers the screen. The screen counts as empty when
 * the main overlay isn't covering and the pop-up itself is Hidden, so a pop-up still animating
 * can't be shown again. Its own covering state is the pop-up's.
 */
using UnityEngine;

namespace LorleMex
{

	public class CsRateMePopUpScreen : MonoBehaviour, ICsScreenCoverable
	{
		[SerializeField]
		private CsRateMeButtonAnimator rateMeButtonAnimator;
		[SerializeField]
		private RateMe.PopUp.CsRateMePopUp rateMePopUp;
		
		
		private void Start()
	    {
			rateMeButtonAnimator.OnRateMeButtonAnimatedIn += OnRateMeButtonAnimatedIn;
	    }


		private void OnRateMeButtonAnimatedIn(CsRateMeButtonAnimator rateMeButtonAnimator)
		{
			bool isTimeForPopUp = RateMe.CsRateMeManager.IsTimeForPopUp();
			if(isTimeForPopUp)
			{
				TryShowPopUp();
			}
		}

		
		private void TryShowPopUp()
		{
			if(AssertEmptyScreen())
			{
				rateMePopUp.ShowPopUp();
			}
		}
	    
	    private bool AssertEmptyScreen()
		{
			bool isEmptyScreen = false;

			bool isScreenOverlayFree = !CsMainScreenOverlay.IsScreenCovering();
			if(isScreenOverlayFree)
			{
				bool isRateMePopUpFree = !rateMePopUp.IsScreenCovering();
				isEmptyScreen = isRateMePopUpFree;
			}
				
			return (isEmptyScreen);
		}

		
		/* interface logic */
		
		public bool IsScreenCovering()
		{
			bool isScreenCovering = rateMePopUp.IsScreenCovering();
			return (isScreenCovering);
		}
	}

}
