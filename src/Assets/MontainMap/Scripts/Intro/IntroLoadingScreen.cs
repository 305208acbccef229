/*
 * Fades the logo sprites from opaque to transparent over fadeOutTime seconds, then raises
 * OnLoadingScreenFadeOut once; Intro uses that event to start the intro sequence.
 */
using UnityEngine;

public class IntroLoadingScreen : MonoBehaviour {
	
	public delegate void IntroLoadingScreenHandler();
	public event IntroLoadingScreenHandler OnLoadingScreenFadeOut; 
	
	[SerializeField]
	private tk2dSprite[] logoSprites;
	[SerializeField]
	private float fadeOutTime = Constants.FloatOneValue;
	
	private bool fadeOut = true;
	private Color color = new Color(Constants.FloatOneValue, Constants.FloatOneValue, Constants.FloatOneValue, Constants.FloatOneValue);
	
	void Update()
	{
		if (fadeOut)
		{
			// Alpha drops by this frame's share of fadeOutTime; with 1 second at 60 fps, each
			// frame subtracts about 0.017.
			color.a -= Time.deltaTime / fadeOutTime;
			
			foreach (var sprite in logoSprites) 
			{ 
				sprite.color = color;
			}
			
			if (color.a <= Constants.FloatZeroValue)
			{
				// The flag is cleared before the event is raised so the event fires only once; the
				// alpha may end slightly below zero.
				fadeOut = false;
				if (OnLoadingScreenFadeOut != null)
				{
					OnLoadingScreenFadeOut();
				}
				
			}
		}
	}
}
