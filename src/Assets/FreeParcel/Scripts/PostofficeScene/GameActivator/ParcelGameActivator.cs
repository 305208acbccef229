/*
 * The hint restarts the box animator's Hint state at once, and OnPlaySound plays a one-shot box
 * sound.
 */
using UnityEngine;

public class ParcelGameActivator : GameActivator {
	
	public Animator boxAnimator;
	
	// Use this for initialization
	public ParcelGameActivator () {
	}
	
	public override void PlayHint ()
	{
		boxAnimator.CrossFade("Hint", 0f);
	}
	
	void OnPlaySound(){
		SoundManager.PlayOneShot("BoxTile");
	}
}
