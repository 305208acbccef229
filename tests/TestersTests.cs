/*
 * Tests for the debug testers on the "maptesters" scene, which are driven through the host's key
 * commands. They check the panda's animator parameters and states, and a path tester's position
 * and log line over time.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The testers and debug tools, built by the host's "maptesters" builder (the map with the testers) and driven
/// by its input commands.
public class TestersTests
{
	static Player MapTesters()
	{
		Player player = new Player();
		player.Start("maptesters");
		player.Wait(0.5f);
		return player;
	}

	[Fact]
	public void TheAnimationControllerTesterDrivesThePandasAnimationsFromTheKeys()
	{
		Player player = MapTesters();
		Animator panda = Player.Find("PandaModel").GetComponent<Animator>();
		// Holding P for 1 s, then RightArrow, UpArrow and Space for 0.5 s, gives Speed of about
		// 0.5, Steer 1, Inclination -1, Bent of about 0.5 and a scooter pitch of 325°.
		player.Run("keydown P");
		player.Wait(1f);
		player.Run("keyup P");
		player.Run("keydown RightArrow");
		player.Run("keydown UpArrow");
		player.Run("keydown Space");
		player.Wait(0.5f);

		Assert.InRange(panda.GetFloat("Speed"), 0.45f, 0.55f);
		Assert.Equal(1f, panda.GetFloat("Steer"));
		Assert.Equal(-1f, panda.GetFloat("Inclination"));
		Assert.InRange(panda.GetFloat("Bent"), 0.4f, 0.6f);
		Assert.Equal(325f, Player.Find("ScooterBody").transform.localEulerAngles.x, 1);

		player.Run("keyup RightArrow");
		// With RightArrow released, L sets Inclination to 0 and puts animator layer 3 in "look",
		// and U switches it to "no_look".
		player.Run("key L");
		Assert.Equal(0f, panda.GetFloat("Inclination"));
		Assert.Equal("look", panda.CurrentStateName(3));
		player.Run("key U");
		Assert.Equal("no_look", panda.CurrentStateName(3));
	}

	[Fact]
	public void ThePathTesterGoesAlongItsPathAndSaysPathOver()
	{
		Player player = MapTesters();
		Transform tester = Player.Find("PathTester").transform;
		// At 2 s the tester is part way along its path. By 8 s it has stopped at (7, 0) and has
		// logged "Path over" exactly once.
		player.Wait(2f);
		Assert.InRange(tester.position.x, 4.1f, 6.9f);
		Assert.True(tester.position.z > 0.1f);
		Assert.DoesNotContain(Engine.Lines, l => l.EndsWith("log: Path over"));

		player.Wait(6f);
		Assert.Single(Engine.Lines, l => l.EndsWith("log: Path over"));
		Assert.Equal(7f, tester.position.x, 2);
		Assert.Equal(0f, tester.position.z, 2);
	}
}
