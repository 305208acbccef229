/*
 * Stores name and clip pairs as a serializable list, since Unity does not serialize a Dictionary.
 * ResetSounds rebuilds the list from a dictionary, and GetSounds turns the list back into a new
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundHolder : MonoBehaviour {

	[SerializeField]
	private List<SoundDictionary> sounds = new List<SoundDictionary>();

	public void ResetSounds(Dictionary<string, AudioClip> newSounds) 
	{
		sounds.Clear();

		foreach (string key in newSounds.Keys) 
		{
			SoundDictionary soundDictionary = new SoundDictionary(key, newSounds[key]);
			sounds.Add(soundDictionary);
		}
	}

	public Dictionary<string, AudioClip> GetSounds() 
	{
		Dictionary<string, AudioClip> soundDictionary = new Dictionary<string, AudioClip>();

		foreach (SoundDictionary sound in sounds) 
		{
			// Add throws on a repeated name, so the list must hold each sound name only once.
			soundDictionary.Add(sound.soundName, sound.audioClip);
		}

		return soundDictionary;
	}


    [System.Serializable]
    private class SoundDictionary {
		
		public string soundName;
		public AudioClip audioClip;

		public SoundDictionary(string soundName, AudioClip audioClip) {
			this.soundName = soundName;
			this.audioClip = audioClip;
		}
	}
}
