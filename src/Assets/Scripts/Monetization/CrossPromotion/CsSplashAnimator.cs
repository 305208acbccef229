/*
 * Moves the splash between an on-screen point and an off-screen point, either instantly or with a
 * 0.8 s cubic ease run as a CsTask. Requests that arrive before the splash image has loaded are
 * queued as OnSplashLoaded handlers, and starting a new ease stops the previous one. Reaching the
 * on-screen point, whether by ease or instantly, logs a splash-seen tracking event.
 */
using UnityEngine;
using System.Collections;

namespace LorleMex {

public class CsSplashAnimator : MonoBehaviour {

    [SerializeField]
    private CsSplash splash;

    [SerializeField]
    private Transform pointIn;
    [SerializeField]
    private Transform pointOut;

    private CsTask splashAnimationTask;

    public void AnimateIn() {
        if (splash.IsSplashImageLoaded()) {
            AnimateInSplash(splash);
        } else {
            // Removing the handler first prevents duplicates when this is called repeatedly before
            // the image loads.
            splash.OnSplashLoaded -= AnimateInSplash;
            splash.OnSplashLoaded += AnimateInSplash;
        }
    }

    public void AnimateOut() {
        if (splash.IsSplashImageLoaded()) {
            AnimateOutSplash(splash);
        } else {
            // Before the image loads there is nothing to move, so this only drops the pending
            // animate-in and show handlers.
            splash.OnSplashLoaded -= AnimateInSplash;
            splash.OnSplashLoaded -= MoveInSplash;
        }
    }

    public void ShowAnimatedIn() {
        if (splash.IsSplashImageLoaded()) {
            MoveInSplash(splash);
        } else {
            splash.OnSplashLoaded -= MoveInSplash;
            splash.OnSplashLoaded += MoveInSplash;
        }
    }

    private void MoveInSplash(CsSplash splash) {
        PutIn();
        OnAnimatedIn();
    }

    private void AnimateInSplash(CsSplash splash) {
        AnimateSplash(true);
    }

    private void AnimateOutSplash(CsSplash splash) {
        AnimateSplash(false);
    }

    private void AnimateSplash(bool animateIn) {
        const float time = 0.8f;
        StartSplashAnimationTask(EaseAnimateSplash(animateIn, time));
    }

    private void StartSplashAnimationTask(IEnumerator splashAnimation) {
        // Stopping the running task keeps two eases from writing the position on the same frames.
        if (splashAnimationTask != null) {
            splashAnimationTask.Stop();
        }

        splashAnimationTask = new CsTask(splashAnimation, true);
    }

    private void OnAnimatedIn() {
        CsTracking.LogEvent(CsTrackingEvents.CrossPromoSeenSplash.ToString());
    }

    private void OnAnimatedOut() {
    }

    public void PutIn() {
        Transform splashTransform = splash.transform;
        splashTransform.localPosition = pointIn.localPosition;
    }

    public void PutOut() {
        Transform splashTransform = splash.transform;
        splashTransform.localPosition = pointOut.localPosition;
    }

    private IEnumerator EaseAnimateSplash(bool animateIn, float time) {
        Transform splashTransform = splash.transform;
        // The ease starts from the current position, so an interrupted ease continues from
        // wherever the splash is.
        Vector3 startPosition = splashTransform.localPosition;
        Vector3 endPosition = animateIn ? pointIn.localPosition : pointOut.localPosition;

        float progress = 0.0f;
        while (progress < 1.0f) {
            // Each frame adds deltaTime / 0.8; at 60 fps that is about 0.021, which finishes in
            // roughly 48 frames. The clamp makes the last frame land exactly on 1. Ease-out is
            // used on the way in and ease-in on the way out.
            progress += Time.deltaTime / time;
            progress = Mathf.Clamp(progress, 0.0f, 1.0f);
            double easingFactorDouble = animateIn ? CsCubic.EaseOut(progress, 0, 1, 1) : CsCubic.EaseIn(progress, 0, 1, 1);
            float easingFactor = (float)easingFactorDouble;
            splashTransform.localPosition = startPosition + easingFactor * (endPosition - startPosition);
            yield return null;
        }

        OnEaseAnimateSplash(animateIn);
    }

    private void OnEaseAnimateSplash(bool animateIn) {
        if (animateIn) {
            OnAnimatedIn();
        } else {
            OnAnimatedOut();
        }
    }
}

}
