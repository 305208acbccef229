/*
 * Turns touches on this object into OnStartButtonTouch, ignoring them while the parents lock
 * screen or the cross-promotion overlay covers the screen. Intro toggles the collider through
 * EnableButton and DisableButton to block taps until the logo finishes and after the first tap.
 */
using UnityEngine;
using LorleMex;

public class IntroStartButton : MonoBehaviour {

	public delegate void StartButtonHandler();
	public event StartButtonHandler OnStartButtonTouch; 
	
	// Use this for initialization
	void Start() 
	{
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (CsParentsLockScreen.GetInstance().IsScreenCovering() || CsMainScreenOverlay.IsScreenCovering())
		{
			return;
		}

		if (OnStartButtonTouch != null)
		{
			OnStartButtonTouch();
		}
	}
	
	public void EnableButton()
	{
		collider.enabled = true;
	}
	
	public void DisableButton()
	{
		collider.enabled = false;
	}
	
}
