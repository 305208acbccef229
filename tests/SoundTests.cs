/*
 * Tests for named sound playback, each run on a scene registered as "sounds" that holds one sound
 * set with the BikeRide and LogoStamp clips. SoundManager is called statically, and the tests
 * check the returned AudioSource, its volume over simulated time and the engine's log lines.
 */
using Host;
using UnityEngine;
using Xunit;

/// Named sound playback through SoundDictionaryContainer, SoundManager and AudioVolumeControl.
public class SoundTests
{
	static Player Scene()
	{
		Player player = new Player();
		// The builder is registered before Start names "sounds", so the player can build that
		// scene.
		Engine.RegisterScene("sounds", () => SceneKit.SoundSet("IntroSounds", "IntroSounds", true, 2f, "BikeRide", "LogoStamp"));
		player.Start("sounds");
		AudioVolumeControl.SetSoundVolume(1f);
		return player;
	}

	[Fact]
	public void PlaysByNameFadesInAndRefusesWhatIsAlreadyPlaying()
	{
		Player player = Scene();
		// The name is given in lower case but still resolves to BikeRide. With a fade of 1 s to
		// volume 0.6, the volume is 0.06 at once, between 0.25 and 0.4 after 0.5 s, and 0.6 after
		// 1.1 s.
		AudioSource ride = SoundManager.Play("bikeride", "", 0.6f, true, 1f);

		Assert.NotNull(ride);
		Assert.Equal("BikeRide", ride.name);
		Assert.True(ride.isPlaying && ride.loop);
		Assert.Equal(0.06f, ride.volume, 3);
		// Asking again for a sound that is already playing gives null, not a second source.
		Assert.Null(SoundManager.Play("BikeRide"));
		player.Wait(0.5f);
		Assert.InRange(ride.volume, 0.25f, 0.4f);
		player.Wait(0.6f);
		Assert.Equal(0.6f, ride.volume, 3);
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: play BikeRide BikeRide loop"));
	}

	[Fact]
	public void StopsAtOnceOrAfterAFadeOut()
	{
		Player player = Scene();
		AudioSource ride = SoundManager.Play("BikeRide", "", 1f, true);
		AudioSource stamp = SoundManager.Play("LogoStamp", "", 1f, true);

		// Without a fade time the stop is immediate. With 1 s, BikeRide keeps playing at a middle
		// volume at 0.5 s and has stopped by 1.1 s.
		SoundManager.Stop("LogoStamp");
		SoundManager.Stop("BikeRide", "", 1f);

		Assert.False(stamp.isPlaying);
		player.Wait(0.5f);
		Assert.True(ride.isPlaying);
		Assert.InRange(ride.volume, 0.3f, 0.7f);
		player.Wait(0.6f);
		Assert.False(ride.isPlaying);
		Assert.False(SoundManager.IsPlaying("BikeRide", ""));
	}

	[Fact]
	public void OneShotsAndDictionaryNamesAndEvents()
	{
		Player player = Scene();
		// At sound volume 0 the one-shots are still played and logged, and the source is left at
		// volume 0.
		AudioVolumeControl.SetSoundVolume(0f);

		// BikeRide exists only in IntroSounds, so looking it up in the MapSounds set returns null.
		Assert.Null(SoundManager.Play("BikeRide", "MapSounds"));
		SoundManager.PlayOneShot("LogoStamp", "IntroSounds", 0.5f);
		// The string sent with OnSoundEvent names the clip that the receiver on the IntroSounds
		// object plays as a one-shot.
		GameObject.Find("IntroSounds").AddComponent<SoundEventReceiver>().SendMessage("OnSoundEvent", "BikeRide");

		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: oneshot LogoStamp LogoStamp"));
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: oneshot BikeRide BikeRide"));
		Assert.Equal(0f, GameObject.Find("LogoStamp").GetComponent<AudioSource>().volume);
	}
}
