/*
 * Animation contract: animate in, animate out, or show immediately without animating.
 */
using UnityEngine;

namespace LorleMex
{
	public interface ICsIAPAnimation
	{
		void AnimateIn();
		void AnimateOut();
		void ShowImmediately();
	}
	
}
