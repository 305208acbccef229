using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controls the volume of the AudioSource on the same GameObject:
/// volume = global volume of its category (sound or music) * maxVolume * relative volume.
/// </summary>
public class AudioVolumeControl : MonoBehaviour 
{
	private static float soundVolume = 1f;
	private static float musicVolume = 1f;
	private static List<AudioVolumeControl> controls = new List<AudioVolumeControl>();

	[SerializeField]
	private bool isMusic;

	/// <summary>
	/// Volume of the source at full relative volume (0..1).
	/// </summary>
	public float maxVolume = 1f;

	private AudioSource audioSource;
	private float relativeVolume = 1f;

	private bool fading;
	private float fadeFrom;
	private float fadeTo;
	private float fadeDuration;
	private float fadeElapsed;
	private bool fadingOut;
	private bool pauseAfterFadeOut;

	private AudioSource Source
	{
		get 
		{
			if(audioSource == null)
			{
				audioSource = GetComponent<AudioSource>();
			}
			return audioSource;
		}
	}

	public static void SetSoundVolume(float volume)
	{
		soundVolume = Mathf.Clamp01(volume);
		ApplyToAll();
	}

	public static void SetMusicVolume(float volume)
	{
		musicVolume = Mathf.Clamp01(volume);
		ApplyToAll();
	}

	private static void ApplyToAll()
	{
		foreach(AudioVolumeControl control in controls)
		{
			if(control != null)
			{
				control.ApplyVolume();
			}
		}
	}

	void Awake()
	{
		if(!controls.Contains(this))
		{
			controls.Add(this);
		}
		ApplyVolume();
	}

	void OnDestroy()
	{
		controls.Remove(this);
	}

	/// <summary>
	/// Sets the volume as a fraction (0..1) of maxVolume, at once. Stops any fade.
	/// </summary>
	public void SetRelativeVolume(float volume)
	{
		fading = false;
		relativeVolume = Mathf.Clamp01(volume);
		ApplyVolume();
	}

	/// <summary>
	/// Fades from the current relative volume to full volume in the given time (0 = at once).
	/// </summary>
	public void FadeIn(float time)
	{
		StartFade(1f, time, false, false);
	}

	/// <summary>
	/// Fades to silence in the given time (0 = at once), then stops the AudioSource, or pauses it when pause is true.
	/// </summary>
	public void FadeOut(float time, bool pause)
	{
		StartFade(0f, time, true, pause);
	}

	private void StartFade(float target, float time, bool isFadeOut, bool pause)
	{
		fadeFrom = relativeVolume;
		fadeTo = target;
		fadeDuration = time;
		fadeElapsed = 0f;
		fadingOut = isFadeOut;
		pauseAfterFadeOut = pause;
		fading = true;

		if(time <= 0f)
		{
			FinishFade();
		}
	}

	void Update()
	{
		if(!fading)
		{
			return;
		}

		fadeElapsed += Time.deltaTime;
		if(fadeElapsed >= fadeDuration)
		{
			FinishFade();
		}
		else
		{
			relativeVolume = Mathf.Lerp(fadeFrom, fadeTo, fadeElapsed / fadeDuration);
			ApplyVolume();
		}
	}

	private void FinishFade()
	{
		fading = false;
		relativeVolume = fadeTo;
		ApplyVolume();

		if(fadingOut)
		{
			if(pauseAfterFadeOut)
			{
				Source.Pause();
			}
			else
			{
				Source.Stop();
			}
		}
	}

	private void ApplyVolume()
	{
		if(Source != null)
		{
			Source.volume = (isMusic ? musicVolume : soundVolume) * maxVolume * relativeVolume;
		}
	}
}
