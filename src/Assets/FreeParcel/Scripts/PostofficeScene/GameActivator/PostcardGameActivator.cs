/*
 * The hint crossfades the shelf animator to Hint over 0.2 seconds and restarts the rack-turn sound
 * so that repeats never stack.
 */
using UnityEngine;

public class PostcardGameActivator : GameActivator {

	public Animator shelfAnimator;

	// Use this for initialization
	public PostcardGameActivator () {

	}
	
	public override void PlayHint ()
	{
		SoundManager.Stop("CardRackTurn");
		shelfAnimator.CrossFade("Hint", 0.2f);
		SoundManager.Play("CardRackTurn");
	}

}
