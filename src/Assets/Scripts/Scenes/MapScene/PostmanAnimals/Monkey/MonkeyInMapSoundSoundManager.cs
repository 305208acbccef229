/*
 * Plays the monkey's skating sounds by clip name from the MonkeyInMapSounds group. Jumping onto
 * the rail first stops the looping ground-ride sound.
 */
using UnityEngine;

public class MonkeyInMapSoundSoundManager : MonoBehaviour {

	public void PlayOnJumpRailSound(){
		// Stops the ground sound before the jump sound plays.
		StopPlayingGroundSound ();
		SoundManager.PlayWithInspectorVolume ("jumpontotrail", "MonkeyInMapSounds", false, 0f, 1f);
	}

	public void PlayLandingSound(){
		SoundManager.PlayWithInspectorVolume ("skatelanding", "MonkeyInMapSounds", false, 0f, 1f);
	}

	public void PlayRailSlidingSound(){
		SoundManager.PlayWithInspectorVolume ("skateontrail", "MonkeyInMapSounds", false, 0f, 1f);
	}

	public void PlayRampSound(){
	}

	public void PlayGroundRideSound(){
		SoundManager.PlayWithInspectorVolume ("skateonground", "MonkeyInMapSounds", false, 0f, 1f);
	}

	public void StopPlayingGroundSound(){
		SoundManager.Stop ("skateonground", string.Empty, 0f);
	}
}
