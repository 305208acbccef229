// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity engine): nothing is heard; a play,
// stop or one-shot prints a `sound:` line (object and clip), and a playing source runs for its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plays nothing: Play, Stop and PlayOneShot only print sound lines, and Tick advances a
	/// playing source by pitch-scaled time, wrapping at the clip's length when looping and stopping
	/// otherwise.
	/// </summary>
	public sealed class AudioClip : Object
	{
		readonly float clipLength;

		/// A blank placeholder clip of the given length (missing art is a blank placeholder).
		public AudioClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }
		public int samples { get { return (int)(clipLength * frequency); } }
		public int frequency { get { return 44100; } }
		public int channels { get { return 1; } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; }

		static AudioListener()
		{
			volume = 1f;
		}
	}

	public sealed class AudioSource : Behaviour, IFrameTicked
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		bool playing;
		bool paused;
		float playTime;

		public bool isPlaying { get { return playing && !paused; } }

		public float time
		{
			get { return playTime; }
			set { playTime = value; }
		}

		public void Play()
		{
			if (paused && playing)
			{
				paused = false;
				Engine.Print("sound", "play " + name + " " + ClipName(clip) + " (resumed)");
				return;
			}
			playing = clip != null;
			paused = false;
			playTime = 0f;
			Engine.Print("sound", "play " + name + " " + ClipName(clip) + (loop ? " loop" : ""));
		}

		/// <summary>
		/// The delay is ignored and playback starts at once, whereas Unity waits that many samples.
		/// </summary>
		public void Play(ulong delay)
		{
			Play();
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			PlayOneShot(oneShot, 1f);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			Engine.Print("sound", "oneshot " + name + " " + ClipName(oneShot));
		}

		public void Stop()
		{
			if (playing) Engine.Print("sound", "stop " + name + " " + ClipName(clip));
			playing = false;
			paused = false;
			playTime = 0f;
		}

		public void Pause()
		{
			if (playing) paused = true;
		}

		public void UnPause()
		{
			paused = false;
		}

		static string ClipName(AudioClip c)
		{
			return c == null ? "(no clip)" : c.name;
		}

		void IFrameTicked.Tick(float deltaTime)
		{
			if (!playing || paused || clip == null) return;
			playTime += deltaTime * Mathf.Abs(pitch);
			if (playTime < clip.length) return;
			if (loop) playTime %= Mathf.Max(clip.length, 1e-3f);
			else
			{
				playing = false;
				playTime = 0f;
			}
		}

		internal override void CopyStateFrom(Component source, System.Func<Object, Object> remap)
		{
			CopyAllFields(source, this, typeof(Component));
			playing = paused = false;
		}
	}
}
