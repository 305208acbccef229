using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The map (J32-J36, J38, J41, J48), built by the host's "map" builder and driven by its input commands.
public class MapTests
{
	static Player Map()
	{
		Player player = new Player();
		player.Start("map");
		player.Wait(0.5f);
		return player;
	}

	static Transform Panda { get { return Player.Find("Panda").transform; } }

	static float Speed { get { return PandaPhysicManager.pandaPhysicManager.GetScooterSpeed(); } }

	static PandaState State { get { return PandaStateMachine.pandaStateMachine.currentState; } }

	/// Puts the panda at a place on the ground, facing +z.
	static void Place(float x, float z)
	{
		Panda.position = new Vector3(x, 0.5f, z);
		Panda.rotation = Quaternion.identity;
	}

	/// Holds a touch on the ground at a world point (seen from where the camera is now).
	static void Hold(Player player, float x, float z)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
		player.Press(new Vector2(p.x, p.y));
	}

	static int Count(string line)
	{
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	[Fact]
	public void J32_HoldingATouchOnTheGroundRidesTowardItAndReleasingBrakesToIdle()
	{
		Player player = Map();
		Hold(player, 6f, 12f);
		player.Wait(2f);

		Assert.IsType<DrivingState>(State);
		Assert.InRange(Speed, 5f, 10f);
		Assert.True(Panda.position.z > 5f && Panda.position.x > 1f);
		Assert.True(Panda.forward.x > 0.2f);
		Assert.Equal(0.5f, Panda.position.y, 1);

		player.Release();
		player.Wait(3f);
		Assert.IsType<IdleState>(State);
		Assert.True(Speed < 0.1f);
	}

	[Fact]
	public void TouchCloserThanTouchIgnoreDistanceIsIgnored()
	{
		Player player = Map();
		Camera.main.GetComponent<SmartCamera>().enabled = false; // the camera leaning toward the touch would move the point
		Hold(player, 0.5f, 0.5f);
		player.Wait(1f);

		Assert.True(Speed < 0.1f);
		Assert.Equal(Vector3.up * 0.5f, Panda.position);
	}
}
