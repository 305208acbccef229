/*
 * Gathers the AudioSources under this object into a dictionary keyed by lowercase name, which
 * SoundManager searches. With registerAudioSourcesOnStart set, it registers with SoundManager at
 * once and never joins DynamicSoundLoader. Otherwise DynamicSoundLoader toggles it: activation
 * copies clips by name from a Resources prefab's SoundHolder, and deactivation clears them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundDictionaryContainer : MonoBehaviour 
{
	[SerializeField]
	private string dataName;
	[SerializeField]
	private string dictionaryName;
	[SerializeField]
	private float loadingDistance = 30f;
	[SerializeField]
	private bool registerAudioSourcesOnStart;

	/// <summary>
	/// This is true between ActiveSounds and DeactiveSounds and guards both, so repeated distance
	/// checks do not reload or re-unload the sounds.
	/// </summary>
	private bool active;

	private Dictionary<string, AudioSource> soundsDictionary = new Dictionary<string, AudioSource>();

	public string DataPath 
	{
		get {
			return "soundsdata/" + dataName;
		}
	}

	public string DictionaryName
	{
		get 
		{
			return dictionaryName;
		}
	}
	
	public float LoadingDistance 
	{
		get {
			return loadingDistance;
		}
	}

	void Awake() 
	{
		Initialize();
	}
	
	void OnDestroy() 
	{
		DynamicSoundLoader.UnregisterDictionary(this);

		if(registerAudioSourcesOnStart)
		{
			SoundManager.UnregisterSoundContainer(this);
		}
		else 
		{
			UnregisterAudioSources();
		}
	}
	
	
	private void Initialize() 
	{
		if(registerAudioSourcesOnStart)
		{
			SoundManager.RegisterSoundContainer(this);
		} 
		else 
		{
			DynamicSoundLoader.RegisterDictionary(this);
		}

		AudioSource[] audioSources = GetComponentsInChildren<AudioSource>();

		foreach(AudioSource audioSource in audioSources) 
		{
			// Keys are lowercased and the first source with a given name wins, so later duplicates
			// are left out.
			if(!soundsDictionary.ContainsKey(audioSource.name.ToLower()))
			{
				soundsDictionary.Add(audioSource.name.ToLower(), audioSource);
			}
		}
	}
	
	private void RegisterAudioSources()
	{
		SoundManager.RegisterSoundContainer(this);
		active = true;
	}
	
	private void UnregisterAudioSources()
	{
		SoundManager.UnregisterSoundContainer(this);
		active = false;
	}
	
	public Dictionary<string, AudioSource> GetSoundDictionary()
	{
		return soundsDictionary;
	}
	
	public void ActiveSounds() 
	{
		if(!active) {
			StartCoroutine("LoadSounds");
			RegisterAudioSources();
		}
	}
	
	public void DeactiveSounds()
	{
		if(active) {
			UnloadSounds();
			UnregisterAudioSources();
		}
	}
	
	private IEnumerator LoadSounds() 
	{
		Debug.Log("sound loaded");
		GameObject soundDataPrefab = Resources.Load(DataPath) as GameObject;
		
		yield return null;
		
		if(soundDataPrefab == null)
		{
			Debug.LogError("SoundDictionaryContainer(" + gameObject.name + "): no sounds data!");
		}
		else
		{
			GameObject soundData = Instantiate(soundDataPrefab) as GameObject;
			
			Dictionary<string, AudioClip> clipDictionary = soundData.GetComponent<SoundHolder>().GetSounds();
			
			foreach(string soundName in soundsDictionary.Keys)
			{
				AudioClip clip;
				// Only holder clips whose name equals a lowercase key are assigned. Looping
				// sources start playing at once, while the others wait for SoundManager to play
				// them.
				if(clipDictionary.TryGetValue(soundName, out clip)) 
				{
					soundsDictionary[soundName].clip = clip;
					
					//Loop
					if(soundsDictionary[soundName].loop) 
					{
						soundsDictionary[soundName].Play();
					}
				}
			}

			// The instance only carries the clip references, so it is destroyed as soon as they
			// are copied onto the sources.
			DestroyImmediate(soundData);
		}
		
		StopCoroutine("LoadSounds");
	}
	
	private void UnloadSounds() 
	{
		foreach(AudioSource audioSource in soundsDictionary.Values) 
		{
			audioSource.clip = null;
		}
		
		// The clip references are cleared first so that UnloadUnusedAssets can release clips that
		// nothing else holds.
		Resources.UnloadUnusedAssets();
	}
	
}
