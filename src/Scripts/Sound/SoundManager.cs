using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Routes playback by sound name through a static list of registered containers. A lookup takes the
/// first container whose dictionary has the lowercased name, optionally limited to one dictionary
/// name. The play methods then set up the source's AudioVolumeControl fade before playing. Play
/// refuses a sound that is already playing, while PlayOneShot overlaps it.
/// </summary>
public class SoundManager {
	
	private static List<SoundDictionaryContainer> soundContainers = new List<SoundDictionaryContainer>();
	
	public static void RegisterSoundContainer(SoundDictionaryContainer soundContainer)
	{
		if(!soundContainers.Contains(soundContainer))
		{
			soundContainers.Add(soundContainer);
		}
	}
	
	public static void UnregisterSoundContainer(SoundDictionaryContainer soundContainer)
	{
		if(soundContainers.Contains(soundContainer))
		{
			soundContainers.Remove(soundContainer);
		}
	}

	public static AudioSource PlayWithInspectorVolume(
		string soundName,
		string dictionaryName = "",
		bool loop = false,
		float fadeInTime = 0f,
		float pitch = 1f)
	{
		// A volume of -1 makes Play keep the current maxVolume of the AudioVolumeControl.
		return Play(soundName, dictionaryName, -1, loop, fadeInTime, pitch);
	}
	
	public static AudioSource Play(
		string soundName,
		string dictionaryName = "",
		float volume = -1f,
		bool loop = false,
		float fadeInTime = 0f,
		float pitch = 1f)
	{
		AudioSource audioSource = GetAudioSource(soundName, dictionaryName);
		
		// Returns null without restarting when the sound is already playing, so callers get null
		// both for a missing sound and for a busy one.
		if(IsPlaying(soundName, dictionaryName))
		{
			return null;
		}
		
		// Found and not playing
		if (audioSource != null)
		{
			AudioVolumeControl audioVolumeControl = audioSource.GetComponent<AudioVolumeControl>();

			//Use the default volume if possible
			if(volume != -1)
			{
				// The volume is clamped into 0..1, so 1.5 becomes 1 and -0.5 becomes 0.
				audioVolumeControl.maxVolume = Mathf.Clamp01(volume);
			}
			audioVolumeControl.SetRelativeVolume(0.1f);
			audioVolumeControl.FadeIn(fadeInTime);
			
			audioSource.loop = loop;
			audioSource.pitch = pitch;
			audioSource.Play();
		}
		
		return audioSource;
	}

	public static void PlayOneShot(
		string soundName,
		string dictionaryName = "",
		float volume = 1f,
		float fadeInTime = 0f,
		float pitch = 1f)
	{
		AudioSource audioSource = GetAudioSource(soundName, dictionaryName);

		if (audioSource != null)
		{
			AudioVolumeControl audioVolumeControl = audioSource.GetComponent<AudioVolumeControl>();

			audioVolumeControl.maxVolume = Mathf.Clamp01(volume);
			audioVolumeControl.SetRelativeVolume(0.1f);
			audioVolumeControl.FadeIn(fadeInTime);

			audioSource.loop = false;
			audioSource.pitch = pitch;
			
			// PlayOneShot layers a new instance of the source's clip, so repeated calls overlap
			// instead of restarting.
			audioSource.PlayOneShot(audioSource.clip);
		}
	}
	
	public static void Stop(string soundName, string dictionaryName = "", float fadeOutTime = 0f)
	{
		// Try to find the audio source
		AudioSource audioSource = GetPlayingAudioSource(soundName, dictionaryName, false);
		if (audioSource != null)
		{
			audioSource.loop = false;
			// Fade times of 0.01 s or less stop the sound at once instead of fading it.
			if(fadeOutTime > 0.01f) 
			{
				// Fade out
				AudioVolumeControl audioVolumeControl = audioSource.GetComponent<AudioVolumeControl>();
				audioVolumeControl.FadeOut(fadeOutTime, false);
			}
			else 
			{
				// Stop immediately
				audioSource.Stop();
			}
		}
	}
	
	public static bool IsPlaying(string soundName, string dictionaryName)
	{
		AudioSource audioSource = GetPlayingAudioSource(soundName, dictionaryName);
		return audioSource != null;
	}
	
	private static AudioSource GetAudioSource(string soundName, string dictionaryName)
	{
		AudioSource audioSouce = null;

		foreach(SoundDictionaryContainer soundContainer in soundContainers) 
		{
			// An empty dictionary name matches every container, and the earliest registered match
			// wins. TryGetValue sets the result to null on a miss, so a failed check in the last
			// container returns null.
			if( (dictionaryName == string.Empty || soundContainer.DictionaryName == dictionaryName) &&
				 soundContainer.GetSoundDictionary().TryGetValue(soundName.ToLower(), out audioSouce)) 
			{
				break;
			}
		}
		
		return audioSouce;
	}
	
	private static AudioSource GetPlayingAudioSource(string soundName, string dictionary, bool includeFading = true)
	{
		AudioSource audioSource = GetAudioSource(soundName, dictionary);
		
		// Found but not playing
		if (audioSource != null && !audioSource.isPlaying)
		{
			// A source that exists but is not playing counts as absent, which IsPlaying and Stop
			// rely on.
			audioSource = null;
		}
		return audioSource;
	}
}
