/*
 * Registers sound-data prefabs under soundsdata/NAME and builds a small scene where a
 * DynamicSoundLoader on the panda watches two sound sets. Tests then move the panda and check
 * which sets hold clips. Clips are keyed by the lowercased sound name and named NAMEClip, which
 * the assertions read back through each source's clip and through SoundManager.Play.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

/// Distance-based sound loading (DynamicSoundLoader, SoundDictionaryContainer, SoundHolder).
public class DynamicSoundTests
{
	/// The sounds data prefab Resources holds at soundsdata/NAME: a SoundHolder naming its clips.
	static void SoundsData(string name, params string[] sounds)
	{
		GameObject data = new GameObject(name);
		Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
		// Each clip is 2 s long; the key is lowercased while the clip name keeps the sound's case.
		foreach (string sound in sounds) clips[sound.ToLower()] = new AudioClip(sound + "Clip", 2f);
		data.AddComponent<SoundHolder>().ResetSounds(clips);
		Engine.RegisterResource("soundsdata/" + name, data);
	}

	/// The panda at the origin with the loader, a cow's sound set 10 m away and a pig's 100 m away (loading distance 30).
	static Player Map()
	{
		Player player = new Player();
		SoundsData("CowSounds", "Moo", "Bell");
		SoundsData("PigSounds", "Oink");
		Engine.RegisterScene("soundmap", () =>
		{
			GameObject panda = SceneKit.Object("Panda");
			SceneKit.Add<DynamicSoundLoader>(panda, "referenceObject", panda.transform);
			SceneKit.SoundSet("CowSounds", "CowInMapSounds", false, 0f, "Moo", "Bell").transform.position = new Vector3(10f, 0f, 0f);
			// Moo loops, so starting it on load shows in the log with a loop flag.
			GameObject.Find("Moo").GetComponent<AudioSource>().loop = true;
			SceneKit.SoundSet("PigSounds", "PigInMapSounds", false, 0f, "Oink").transform.position = new Vector3(100f, 0f, 0f);
		});
		player.Start("soundmap");
		AudioVolumeControl.SetSoundVolume(1f);
		player.Wait(0.2f);
		return player;
	}

	static AudioSource Source(string name)
	{
		return GameObject.Find(name).GetComponent<AudioSource>();
	}

	[Fact]
	public void LoadsTheClipsOfTheSoundSetsInRange()
	{
		Map();

		Assert.Contains(Engine.Lines, l => l.EndsWith("log: sound loaded"));
		Assert.Equal("BellClip", Source("Bell").clip.name);
		Assert.True(Source("Moo").isPlaying);
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: play Moo MooClip loop"));
		// SoundManager.Play returns a source here because the cow set is loaded; for the unloaded
		// pig set it returns null.
		Assert.NotNull(SoundManager.Play("Bell", "CowInMapSounds"));
		Assert.Null(Source("Oink").clip);
		Assert.Null(SoundManager.Play("Oink", "PigInMapSounds"));
	}

	[Fact]
	public void DropsTheClipsOfASoundSetOutOfRange()
	{
		Player player = Map();
		// At x 90 the cow set is 80 m away and the pig set 10 m away, outside and inside the 30 m
		// loading distance, so the loaded sets swap.
		GameObject.Find("Panda").transform.position = new Vector3(90f, 0f, 0f);
		player.Wait(0.2f);

		Assert.Null(Source("Moo").clip);
		Assert.Null(Source("Bell").clip);
		Assert.Null(SoundManager.Play("Bell", "CowInMapSounds"));
		Assert.Equal("OinkClip", Source("Oink").clip.name);
	}
}
