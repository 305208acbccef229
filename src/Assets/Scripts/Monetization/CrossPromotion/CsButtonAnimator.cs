/*
 * Slides the button between two serialized anchor transforms, starting at the out point. AnimateIn
 * and AnimateOut run an eased 0.8-second slide as a CsTask, while ShowAnimatedIn jumps straight
 * in. Starting any of them stops the running slide, and the subclass hook OnAnimatedIn fires when
 * the button arrives in.
 */
using UnityEngine;
using System.Collections;

namespace LorleMex {

/// <summary>
/// Slides a main-screen button between its points out and in, as the splash animator slides the splash.
/// </summary>
public class CsButtonAnimator : MonoBehaviour {

    [SerializeField]
    private Transform pointIn;
    [SerializeField]
    private Transform pointOut;

    private CsTask animationTask;

    private void Awake() {
        transform.localPosition = pointOut.localPosition;
    }

    public void AnimateIn() {
        StartAnimationTask(EaseAnimate(true, 0.8f));
    }

    public void AnimateOut() {
        StartAnimationTask(EaseAnimate(false, 0.8f));
    }

    public void ShowAnimatedIn() {
        if (animationTask != null) {
            animationTask.Stop();
        }
        transform.localPosition = pointIn.localPosition;
        OnAnimatedIn();
    }

    protected virtual void OnAnimatedIn() {
    }

    private void StartAnimationTask(IEnumerator animation) {
        if (animationTask != null) {
            animationTask.Stop();
        }
        animationTask = new CsTask(animation, true);
    }

    private IEnumerator EaseAnimate(bool animateIn, float time) {
        // Starting from the current position lets a reversed slide continue from wherever an
        // interrupted one stopped.
        Vector3 startPosition = transform.localPosition;
        Vector3 endPosition = animateIn ? pointIn.localPosition : pointOut.localPosition;

        float progress = 0.0f;
        while (progress < 1.0f) {
            // At 40 frames a second, progress grows by 0.025 / 0.8 = 0.03125 a frame, so a slide
            // lasts 32 frames.
            progress += Time.deltaTime / time;
            progress = Mathf.Clamp(progress, 0.0f, 1.0f);
            float easingFactor = (float)(animateIn ? CsCubic.EaseOut(progress, 0, 1, 1) : CsCubic.EaseIn(progress, 0, 1, 1));
            transform.localPosition = startPosition + easingFactor * (endPosition - startPosition);
            yield return null;
        }

        if (animateIn) {
            OnAnimatedIn();
        }
    }
}

}
