/*
 * Drives the benchscale's animations. A touch plays OnClick, and each public Play method starts a
 * named state and schedules the scale sound at a fixed delay into it. For example, Happyjump
 * sounds at 0 and 0.5 seconds, and ClimbUpBenchscale at 2.66 seconds.
 */
using UnityEngine;

public class Scale : MonoBehaviour {
	
	Animator animator;

	// Use this for initialization
	void Start () {
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += HandleOnTouch;
		animator = GetComponent<Animator>();
	}
	
	public void ActivateClickScale(){
		collider.enabled = true;
	}
	
	public void DeactivateClickScale(){
		collider.enabled = false;
	}
	
	public void PlayHappyJump(){
		animator.Play("Happyjump", 0,0f);
		PlayScaleSound();
		Invoke("PlayScaleSound", 0.5f);
	}
	
	public void PlayClimbOffBenchscale(){
		animator.Play("ClimbOffBenchscale");
		Invoke("PlayScaleSound", 1.06f);
	}
	
	public void PlayClimbUpBenchscale(){
		animator.Play("ClimbUpBenchscale");
		Invoke("PlayScaleSound", 2.66f);
	}
	
	public void PlayOutScaleIdle(){
		animator.Play("OutScaleIdle");
	}
	
	void HandleOnTouch (UnityInputDetectorTouch touch)
	{
		animator.Play("OnClick");
		PlayScaleSound();
	}
	
	void PlayScaleSound ()
	{
		// Stopping first makes each call restart the sound rather than layer a second copy.
		SoundManager.Stop("scale");
		SoundManager.Play("scale",string.Empty, -1, false);
	}
}
