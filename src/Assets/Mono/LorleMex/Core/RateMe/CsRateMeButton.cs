/*
 * Raises OnRateMeButtonTouched with itself when its touch detector reports a release, so a
 * listener can put it behind the parents lock; once unlocked, it marks this version rated and
 * opens the review URL.
 */
using UnityEngine;

namespace LorleMex
{
	/// <summary>
	/// The rate-me button of the main screen: a touch asks to open the store's review page, behind the parents lock.
	/// </summary>
	public class CsRateMeButton : MonoBehaviour, ICsParentsLockUnlockable
	{
		public delegate void CsRateMeButtonHandler(ICsParentsLockUnlockable unlockable);
		public event CsRateMeButtonHandler OnRateMeButtonTouched;

		private void Start()
		{
			GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
		}

		private void OnTouchRelease(CsUnityInputDetectorTouch touch)
		{
			if (OnRateMeButtonTouched != null)
			{
				OnRateMeButtonTouched(this);
			}
		}

		public void OnOpen()
		{
			string reviewUrl = RateMe.CsRateMeManager.GetReviewUrl();
			// Only a non-empty review URL marks the version rated, opens it and logs the entry.
			if (reviewUrl.Length > 0)
			{
				RateMe.CsRateMeManager.SetVersionAsRated();
				Application.OpenURL(reviewUrl);
				CsTracking.LogEvent(CsTrackingEvents.RateBannerEnter.ToString());
			}
		}

		public void OnTryingToOpen()
		{
			CsTracking.LogEvent(CsTrackingEvents.RateBannerClick.ToString());
		}

		public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen)
		{
			// Both handlers are removed on either outcome, so the next lock opening calls them
			// once.
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
		}

		public void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
			OnOpen();
		}
	}
}
