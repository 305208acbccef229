/*
 * Scales its own transform between the scale captured in Awake and zero on x and y, keeping z,
 * over 0.35 seconds of eased frames. Pop-up uses CsBack.EaseOut and raises OnAnimatedPopUp at the
 * end; pop-down uses CsBack.EaseIn and raises OnAnimatedPopDown. A new animation stops the running
 * task and starts from the current scale.
 */
using UnityEngine;
using System.Collections;

namespace LorleMex.RateMe.PopUp
{

	public class CsRateMePopUpAnimator : MonoBehaviour
	{
		public delegate void CsRateMePopUpAnimatorHandler(CsRateMePopUpAnimator rateMePopUpAnimator);
		public event CsRateMePopUpAnimatorHandler OnAnimatedPopUp;
		public event CsRateMePopUpAnimatorHandler OnAnimatedPopDown;

	    private Transform rateMePopUp;
		private Vector3 baseScale;

		private CsTask popAnimationTask;


		private void Awake()
		{
			rateMePopUp = transform;
			baseScale = rateMePopUp.localScale;
		}


		/* pop up logic */

		public void AnimatePopUp()
		{			
			AnimatePop(true);
		}

		public void AnimatePopDown()
		{
			AnimatePop(false);
		}

		public void AnimatePopDownImmediate()
		{
			rateMePopUp.localScale = new Vector3(0.0f, 0.0f, baseScale.z);
		}


		/* animation logic */

		private void AnimatePop(bool isPopUp)
		{
			Vector3 endScale = isPopUp ? baseScale : new Vector3(0.0f, 0.0f, baseScale.z);
			// Starting from the current scale lets a pop-down reverse a half-finished pop-up
			// without a jump.
			StartPopAnimationTask(EaseScaleTo(rateMePopUp.localScale, endScale, 0.35f, !isPopUp));
		}

		private void StartPopAnimationTask(IEnumerator popAnimation)
		{
			if(popAnimationTask != null)
			{
				popAnimationTask.Stop();
			}

			popAnimationTask = new CsTask(popAnimation, true);
		}

		private IEnumerator EaseScaleTo(Vector3 startScale, Vector3 endScale, float time, bool easeIn)
		{
			float progress = 0.0f;

			while(progress < 1.0f)
			{
				// Example: at 60 frames per second each step adds about 0.0167 / 0.35 ≈ 0.048, so
				// the tween takes about 21 frames; the clamp makes the last frame land exactly on
				// 1.
				progress += Time.deltaTime / time;
				progress = Mathf.Clamp(progress, 0.0f, 1.0f);
				
				double easingFactor = easeIn ? CsBack.EaseIn(progress, 0.0f, 1.0f, 1.0f) : CsBack.EaseOut(progress, 0.0f, 1.0f, 1.0f);
				rateMePopUp.localScale = startScale + (float)easingFactor * (endScale - startScale);

				yield return null;
			}

			OnEaseScaleToCompleted(easeIn);
		}

		private void OnEaseScaleToCompleted(bool easeIn)
		{	
			// easeIn is true only for pop-down, so this picks the event that matches the finished
			// direction.
			CsRateMePopUpAnimatorHandler onAnimated = !easeIn ? OnAnimatedPopUp : OnAnimatedPopDown;
			if(onAnimated != null)
			{
				onAnimated(this);
			}
		}
	}

}
