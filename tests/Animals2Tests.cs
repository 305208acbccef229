using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;

/// The pig and its yard ducks, the elephant, the monkey and the sheep on the map (J54, J55, J57, J60): the "map" scene
/// with the panda put by the animal's loader, which loads the animal's scene; waves sent as the watch zone sends them.
public class Animals2Tests
{
	/// The map with the panda standing at offset from the animal's place, after some seconds.
	static Player Near(AnimalType animal, Vector3 offset, float seconds)
	{
		Player player = new Player();
		player.Start("map");
		Player.Find("Panda").transform.position = MapScene.AnimalPlace(animal) + offset;
		player.Wait(seconds);
		return player;
	}

	static int Count(string line)
	{
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	/// J54 (J7, J8): the door opens by itself, the ducks walk out, the pig walks to push it shut (waving at the panda on
	/// the way), the ducks run back in when he comes, he walks back and sits.
	[Fact]
	public void J54_ThePigPushesTheDoorShutAndTheYardDucksRunBackIn()
	{
		Player player = Near(AnimalType.Pig, new Vector3(0f, 0f, -10f), 11f);
		Duck[] ducks = Object.FindObjectsOfType<Duck>();
		Animator pig = Player.Find("Pig").GetComponent<Animator>();
		Assert.Equal(1, Count("sound: play fenceOpen fenceOpen"));
		Assert.All(ducks, d => Assert.Equal(DuckWayPointType.Outside, d.currentWayPoint.Type));
		player.Wait(1f);
		Assert.Equal("Walk", pig.CurrentStateName());

		player.Run("event PigWatchZone AnimalWaveAtPanda");
		player.Wait(0.1f);
		Assert.Equal("StandWave", pig.CurrentStateName());
		Assert.Equal(1, Count("sound: play PigVoiceHello PigVoiceHello"));
		player.Wait(7f);
		Assert.Equal(1, Count("sound: play fenceClose fenceClose"));
		Assert.True(Quaternion.Angle(Quaternion.identity, Player.Find("Gate").transform.localRotation) < 1f);
		Assert.All(ducks, d => Assert.Equal(DuckWayPointType.Inside, d.currentWayPoint.Type));
		Assert.Equal(3, Engine.Lines.Count(l => l.EndsWith("Model run")));
		player.Wait(6f);
		Assert.Equal("PickUpGameBoy", pig.CurrentStateName());
		Assert.Equal(Player.Find("PigSitPosition").transform.position, pig.transform.position);
	}
}
