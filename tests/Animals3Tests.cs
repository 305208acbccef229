using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The bear (J58), the cow teacher with the baby monkey (J61), the baby cat and the baby hippo (J62) on the map: their
/// scenes are loaded by the map's loaders when the panda comes near, waves are sent as the panda's watch zone does.
public class Animals3Tests
{
	/// The map, with the panda just in front of an animal's loader (its scene loads and its machines start).
	static Player Near(AnimalType animalType)
	{
		Player player = new Player();
		player.Start("map");
		Player.Find("Panda").transform.position = Host.Scenes.MapScene.AnimalPlace(animalType) + new Vector3(0f, 0f, -8f);
		player.Wait(1f);
		return player;
	}

	static Transform T(string name)
	{
		return Player.Find(name).transform;
	}

	static int Count(string line)
	{
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	/// The angle between where an object looks (flat) and the panda.
	static float AngleToPanda(string name)
	{
		Vector3 toPanda = T("Panda").position - T(name).position;
		toPanda.y = 0f;
		return Vector3.Angle(T(name).forward, toPanda);
	}

	[Fact]
	public void J58_TheBearShovelsSnowSingsWithTheBirdReturnsItToTheNestAndWaves()
	{
		Player player = Near(AnimalType.Bear);
		player.Wait(6f);
		Assert.Equal(T("ShovelingPlace").position, T("Bear").position);
		Assert.Equal("BearHand", T("Shovel").parent.name);
		player.Wait(8f);
		Assert.Null(T("Shovel").parent);
		Assert.Equal(3, Count("sound: play bearShoveling bearShoveling"));
		Assert.Equal(750, T("SnowParticles").GetComponent<ParticleSystem>().particleCount);
		Assert.Equal(Vector3.zero, T("SnowPile").localScale);

		player.Wait(8f);
		Assert.Equal(T("BearPathGoingPlayBird3").position, T("Bear").position);
		Assert.Equal("BearHand", T("Bird").parent.name);
		Assert.True(Count("sound: play bearVoiceSing bearVoiceSing") > 0);
		player.Wait(11f);
		Assert.Equal("Nest", T("Bird").parent.name);
		Assert.Equal(1, Count("anim: Bear BearBirdBackToTree"));

		player.Run("event BearWatchZone AnimalWaveAtPanda");
		player.Wait(1.5f);
		Assert.Equal("BearShovelWave", T("Bear").GetComponent<Animator>().CurrentStateName());
		Assert.InRange(AngleToPanda("Bear"), 0f, 2f);
		Assert.Equal(1, Count("sound: play BearVoiceHello BearVoiceHello"));
		player.Wait(8f);
		Assert.Equal(T("ShovelingPlace").position, T("Bear").position);
		Assert.Equal(2, Count("anim: Bear BearPickUpShovel"));
	}
}
