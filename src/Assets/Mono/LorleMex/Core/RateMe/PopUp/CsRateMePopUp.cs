/*
 * Runs a rate-me pop-up through three states and ties it to the play-time timer, tracking and the
 * parents lock. ShowPopUp animates the pop-up in and pauses the timer. Once it is fully shown, the
 * close button or the back button hides it and resumes the timer. A touch on the body goes through
 * the main overlay's parents lock, and only OnParentsLockUnlocked hides it; when the hide
 * animation ends, the timer resumes and the review URL opens. While Popping or Shown it reports
 * itself as covering the screen.
 */
using UnityEngine;

namespace LorleMex.RateMe.PopUp
{
	public class CsRateMePopUp : MonoBehaviour, ICsScreenCoverable, ICsParentsLockUnlockable
	{
		private enum CsRateMePopUpState
		{
			Popping,
			Shown,
			Hidden
		}

		[SerializeField]
		private CsRateMePopUpAnimator popUpAnimator;
		[SerializeField]
		private CsRateMePopUpShadowAnimator popUpShadowAnimator;
		[SerializeField]
		private CsUnityInputDetectorBehaviour popUpTouchArea;
		[SerializeField]
		private Transform popUpCloseButton;

		/// <summary>
		/// Popping covers both the in and the out animation, so input is ignored until an animation
		/// has ended.
		/// </summary>
		private CsRateMePopUpState popUpState = CsRateMePopUpState.Hidden;


		private void Start()
		{
			popUpTouchArea.OnTouch += OnTouch;
			popUpCloseButton.GetComponent<CsUnityInputDetectorBehaviour>().OnTouch += OnTouchCloseButton;
			popUpCloseButton.GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnTouchBackButton;

			// Snaps scale and shadow to zero without animating, so the pop-up is invisible from
			// the first frame and no animation-finished callback is raised.
			HidePopUpImmediate();
		}

		/* popup state logic */

		private void SetPopUpState(CsRateMePopUpState state)
		{
			popUpState = state;
		}

		/// <summary>
		/// Actions are allowed only when the pop-up is fully Shown and the parents lock screen
		/// isn't covering it; during either animation, or while the lock is up, touches are
		/// dropped.
		/// </summary>
		private bool IsReadyForAction()
		{
			bool isInThisState = false;

			bool isScreenOverlayFree = !CsMainScreenOverlay.GetOverlay().IsParentsLockScreenCovering();
			if(isScreenOverlayFree)
			{
				isInThisState = (popUpState == CsRateMePopUpState.Shown);
			}

			return (isInThisState);
		}


		/* action logic */

		private void OnTouch(CsUnityInputDetectorTouch touch)
		{
			if(IsReadyForAction())
			{
				// Doesn't open anything itself; the opening continues in OnParentsLockUnlocked.
				CsMainScreenOverlay.GetOverlay().OpenUnlockable(this);
			}
		}

		private void OnTouchCloseButton(CsUnityInputDetectorTouch touch)
		{
			TryToClose();
		}

		private void OnTouchBackButton(CsBackButtonListener backButtonListener)
		{
			TryToClose();
		}

		private void TryToClose()
		{
			if(IsReadyForAction())
			{
				HidePopUp();

				CsRateMePopUpTimer.GetPopUpTimer().UnPauseTimer();

				CsTracking.LogEvent(CsTrackingEvents.RatePopUpExit.ToString());
			}
		}


		/* pop up logic */

		public void ShowPopUp()
		{
			AnimateShowPopUp();
			CsRateMeManager.IncreasePopUpShowTimes();

			CsRateMePopUpTimer.GetPopUpTimer().PauseTimer();

			CsTracking.LogEvent(CsTrackingEvents.RatePopUpSeen.ToString());
		}


		/* animation logic */

		private void AnimateShowPopUp()
		{
			SetPopUpState(CsRateMePopUpState.Popping);

			// OnPopUpShown removes itself on completion, so repeated shows don't stack handlers.
			popUpAnimator.OnAnimatedPopUp += OnPopUpShown;
			popUpAnimator.AnimatePopUp();
			popUpShadowAnimator.AnimatePopUp();
		}

		
		private void OnPopUpShown(CsRateMePopUpAnimator popUpAnimator)
		{	
			popUpAnimator.OnAnimatedPopUp -= OnPopUpShown;

			SetPopUpState(CsRateMePopUpState.Shown);
		}


		private void HidePopUp()
		{
			AnimateHidePopUp(false, null);
		}
		
		
		private void HidePopUpImmediate()
		{
			AnimateHidePopUp(true, null);
		}

		private void HidePopUpAndOpenRateMePage()
		{
			// OnOpenRateMePage and then OnPopUpHidden are both attached to OnAnimatedPopDown; they
			// run in subscription order, so the URL opens before the state reaches Hidden.
			AnimateHidePopUp(false, OnOpenRateMePage);
		}

		private void OnOpenRateMePage(CsRateMePopUpAnimator popUpAnimator)
		{	
			popUpAnimator.OnAnimatedPopDown -= OnOpenRateMePage;

			CsRateMePopUpTimer.GetPopUpTimer().UnPauseTimer();

			OpenReviewUrl();
		}

		private void OpenReviewUrl()
		{
			string reviewUrl = CsRateMeManager.GetReviewUrl();
			// With an empty URL, marking as rated, opening and tracking are all skipped, though
			// the timer has already been resumed.
			bool hasReviewUrl = (reviewUrl.Length > 0);
			if(hasReviewUrl)
			{
				CsRateMeManager.SetVersionAsRated();

				Application.OpenURL(reviewUrl);

				CsTracking.LogEvent(CsTrackingEvents.RatePopUpEnter.ToString());
			}
		}


		private void AnimateHidePopUp(bool isImmediate, CsRateMePopUpAnimator.CsRateMePopUpAnimatorHandler onHidden)
		{
			if(onHidden != null)
			{
				popUpAnimator.OnAnimatedPopDown += onHidden;
			}

			if(isImmediate)
			{
				SetPopUpState(CsRateMePopUpState.Hidden);

				popUpAnimator.AnimatePopDownImmediate();
				popUpShadowAnimator.AnimatePopDownImmediate();
			}
			else
			{
				SetPopUpState(CsRateMePopUpState.Popping);

				popUpAnimator.OnAnimatedPopDown += OnPopUpHidden;
				popUpAnimator.AnimatePopDown();
				popUpShadowAnimator.AnimatePopDown();
			}
		}


		private void OnPopUpHidden(CsRateMePopUpAnimator popUpAnimator)
		{	
			popUpAnimator.OnAnimatedPopDown -= OnPopUpHidden;

			SetPopUpState(CsRateMePopUpState.Hidden);
		}


		/* interface logic */

		public bool IsScreenCovering()
		{
			// True while Popping or Shown, which lets CsRateMePopUpScreen refuse a new show in the
			// middle of an animation.
			bool isScreenCovering = (popUpState != CsRateMePopUpState.Hidden);
			return (isScreenCovering);
		}


		/* parents lock overlay logic */

		public void OnOpen()
		{
			HidePopUpAndOpenRateMePage();
		}

		public void OnTryingToOpen()
		{
			CsTracking.LogEvent(CsTrackingEvents.RatePopUpClick.ToString());
		}

		public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen)
		{	
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
		}

		public void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen)
		{	
			// Both handlers are detached before OnOpen, so a later lock session can't open the
			// review page again.
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;

			OnOpen();
		}
	}

}
