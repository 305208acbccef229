/*
 * Drives the splash, for-parents and rate-me animators together, either sliding them (AnimateIn,
 * AnimateOut) or placing them in at once (ShowAnimatedIn). It records in onScreen which way it
 * last went, which IsOnScreen reports. Both ways in log an OverlayShow tracking event, and going
 * out logs nothing.
 */
using UnityEngine;

namespace LorleMex {

/// <summary>
/// Brings the main screen's overlay in and out: the splash, the for-parents button and the rate-me button.
/// </summary>
public class CsMainScreenAnimator : MonoBehaviour {

    [SerializeField]
    private CsSplashAnimator splashAnimator;
    [SerializeField]
    private CsButtonAnimator forParentsButtonAnimator;
    [SerializeField]
    private CsRateMeButtonAnimator rateMeButtonAnimator;

    private bool onScreen;

    public void AnimateIn() {
        onScreen = true;
        splashAnimator.AnimateIn();
        forParentsButtonAnimator.AnimateIn();
        rateMeButtonAnimator.AnimateIn();
        CsTracking.LogEvent(CsTrackingEvents.OverlayShow.ToString());
    }

    public void ShowAnimatedIn() {
        onScreen = true;
        splashAnimator.ShowAnimatedIn();
        forParentsButtonAnimator.ShowAnimatedIn();
        rateMeButtonAnimator.ShowAnimatedIn();
        CsTracking.LogEvent(CsTrackingEvents.OverlayShow.ToString());
    }

    public void AnimateOut() {
        // onScreen turns false at once, while the slides are still running.
        onScreen = false;
        splashAnimator.AnimateOut();
        forParentsButtonAnimator.AnimateOut();
        rateMeButtonAnimator.AnimateOut();
    }

    public bool IsOnScreen() {
        return onScreen;
    }
}

}
