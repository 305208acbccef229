/*
 * Fades the shadow in step with the pop-up by tweening the material's _Alpha float from its
 * current value to 1 or 0 over 0.35 seconds. It uses the same easing and stop-and-restart task
 * handling as CsRateMePopUpAnimator, but it raises no completion event.
 */
using UnityEngine;
using System.Collections;

namespace LorleMex.RateMe.PopUp
{

	public class CsRateMePopUpShadowAnimator : MonoBehaviour
	{
		private Material shadowMaterial;

		private CsTask popAnimationTask;


		private void Awake()
		{
			// Renderer.material gives this renderer its own material instance, so the _Alpha
			// changes don't reach other objects sharing the asset.
			shadowMaterial = renderer.material;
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
			shadowMaterial.SetFloat("_Alpha", 0.0f);
		}


		/* animation logic */

		private void AnimatePop(bool isPopUp)
		{
			float endAlpha = isPopUp ? 1.0f : 0.0f;
			StartPopAnimationTask(EaseAlphaTo(shadowMaterial.GetFloat("_Alpha"), endAlpha, 0.35f, !isPopUp));
		}

		private void StartPopAnimationTask(IEnumerator popAnimation)
		{
			if(popAnimationTask != null)
			{
				popAnimationTask.Stop();
			}

			popAnimationTask = new CsTask(popAnimation, true);
		}

		private IEnumerator EaseAlphaTo(float startAlpha, float endAlpha, float time, bool easeIn)
		{
			float progress = 0.0f;
			
			while(progress < 1.0f)
			{
				progress += Time.deltaTime / time;
				progress = Mathf.Clamp(progress, 0.0f, 1.0f);
				
				double easingFactor = easeIn ? CsBack.EaseIn(progress, 0.0f, 1.0f, 1.0f) : CsBack.EaseOut(progress, 0.0f, 1.0f, 1.0f);
				shadowMaterial.SetFloat("_Alpha", startAlpha + (float)easingFactor * (endAlpha - startAlpha));
				
				yield return null;
			}
		}
	}

}
