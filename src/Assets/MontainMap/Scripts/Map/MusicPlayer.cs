/*
 * Plays background music that follows the MusicType areas this object enters. Entering a
 * MusicTrigger collider sets the current type, and the clip whose name matches that type is taken
 * from audioClipList or else loaded from Resources. PlayMusic and LoadAudioClip call each other,
 * fading the old clip out over half of switchTime, swapping the clip, then fading the match in.
 * Forest areas also start a repeating bird chirp. The post office button forces Village music, and
 * the start of any CustomLoader load sequence fades the music out.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer : MonoBehaviour 
{
	[SerializeField]
	private MusicType startType;
	[SerializeField]
	private string musicSourcePath;
	[SerializeField]
	// music clip array
	private AudioClip[] audioClipList;
	[SerializeField]
	private AudioSource birdSound;

	private MusicType currentType;
	private AudioVolumeControl player;
	[SerializeField]
	private float switchTime = Constants.ConstFloatFour;

	void Start () 
	{
		Initialize();
	}

	private void Initialize()
	{
		currentType = startType;
		player = GetComponentInChildren<AudioVolumeControl>();
		CustomLoader.OnStartLoadSequence += FadeOutMusic;
		// Without braces, this if guards only the subscription below it; PlayMusic runs either
		// way.
		if (InGameUIMap.inGameUIMap != null)
		// when touch to go to post office level, change music to village level.
		InGameUIMap.inGameUIMap.OnButtonTouched += OnUIButtonTouched;
		PlayMusic();
	}

	private void OnUIButtonTouched(ButtonBase button)
	{
		if (button.buttonType == UIButtonType.ToPostOffice)
		{
			ResetMusicAtPostOffice();
		}
	}

	private void ResetMusicAtPostOffice()
	{
		if (currentType != MusicType.Village)
		{
			// Cancels a swap that PlayMusic already queued, so only the new type's fade chain
			// runs.
			CancelInvoke("LoadAudioClip");
			currentType = MusicType.Village;
			PlayMusic();
			StopBirdSounds();
		}
	}
	void OnDestroy () 
	{
		// Unsubscribes from the static event so the loader no longer calls into this destroyed
		// player.
		CustomLoader.OnStartLoadSequence -= FadeOutMusic;
	}

	private void PlayMusic()
	{
		// Stops any pending Resources load started by name, so a load for the previous type cannot
		// overwrite the clip.
		StopCoroutine("Load");
		// if AudioClip changed, fade out and fade in
		if (player.audio.clip != null)
		{
			// Clip names must equal the MusicType's ToString. For example, entering a Forest
			// trigger while Village plays first fades out and invokes LoadAudioClip, which sets
			// the Forest clip and calls back here. The names now match, so the clip plays from
			// volume zero and fades in over switchTime/2.
			if (player.audio.clip.name == currentType.ToString())
			{
				player.SetRelativeVolume(Constants.FloatZeroValue);
				player.audio.Play();
				player.FadeIn(switchTime/2);
			}
			else
			{
				player.FadeOut(switchTime/2, false);
				// load new AudioClip in fade out time
				Invoke("LoadAudioClip", switchTime/2);
			}
		}
		else
		{
			LoadAudioClip();
		}
	}

	private void LoadAudioClip()
	{
		AudioClip nextClip = GetCurrentClip();
		// if AudioClip list do not contain clip, load from source path
		if (nextClip == null)
		{
			StartCoroutine("Load");
		}
		else
		{
			player.audio.clip = nextClip;
			PlayMusic();
		}
	}

	private AudioClip GetCurrentClip()
	{
		AudioClip currentClip = null;
		foreach (AudioClip clip in audioClipList)
		{
			if (clip.name == currentType.ToString())
			{
				currentClip = clip;
				break;
			}
		}
		return currentClip;
	}

	// load music from Resource path
	private IEnumerator Load()
	{
		// musicSourcePath is joined directly to the type name, so it must carry its own trailing
		// separator.
		AudioClip newClip = Resources.Load(musicSourcePath + currentType.ToString()) as AudioClip;
		
		yield return null;
		
		if (newClip != null)
		{
			player.audio.clip = newClip;
			PlayMusic();
		}
		else
		{
			Debug.LogError("Music Player: no AudipClip " + currentType + " found at Resources/" + musicSourcePath + "!");
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		MusicTrigger trigger = c.GetComponent<MusicTrigger>();
		// Triggers of the current type are ignored, so re-entering the same area does not restart
		// the fade.
		if (trigger != null && trigger.Type != currentType)
		{
			currentType = trigger.Type;
			CancelInvoke("LoadAudioClip");
			PlayMusic();
			if (trigger.Type == MusicType.Forest)
			{
				StartBirdSounds();
			}
			else
			{
				StopBirdSounds();
			}
		}
	}

	// loop to play bird chirp.
	private void StartBirdSounds()
	{
		AudioSource sound = SoundManager.PlayWithInspectorVolume("birds", "PandaOnBikeSounds");
		// Reschedules itself after the clip's length plus a gap from BetterRandomInt(3, 7)
		// seconds; if no sound is returned, only the random gap is used.
		Invoke("StartBirdSounds", (sound != null ? sound.clip.length : Constants.FloatZeroValue) + Mathf2.BetterRandomInt(3, 7));
	}

	private void StopBirdSounds()
	{
		SoundManager.Stop("birds", "PandaOnBikeSounds", Constants.FloatOneValue);
		// CancelInvoke breaks the self-rescheduling loop that StartBirdSounds sets up.
		CancelInvoke("StartBirdSounds");
	}

	private void FadeOutMusic(CustomLoader loader)
	{
		player.FadeOut(Constants.FloatOneValue, false);
	}
}
