/*
 * Re-raises each call to OnIdleAnimationFinish as OnIdleAnimationEvent, which IntroPanda uses to
 * choose random idle animations.
 */
using UnityEngine;

public class IntroAnimationEventReceiver : MonoBehaviour {

	public delegate void EventHandler();
	public event EventHandler OnIdleAnimationEvent; 
	
	private void OnIdleAnimationFinish()
	{
		if (OnIdleAnimationEvent != null)
		{
			OnIdleAnimationEvent();
		}
	}
}
