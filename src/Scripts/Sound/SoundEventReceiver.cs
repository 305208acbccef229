/*
 * Plays the named sound once through SoundManager, searching every registered dictionary.
 */
using UnityEngine;

public class SoundEventReceiver : MonoBehaviour {
	
	private void OnSoundEvent(string soundName)
	{
		SoundManager.PlayOneShot(soundName, string.Empty);
	}
}
