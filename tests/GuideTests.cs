/*
 * Drives the map's squirrel and the Guide object through input commands and rides. Map places the
 * panda at (100, 0.5, 40), and Called shows and taps the cat's head so the squirrel comes ahead of
 * the panda. RideTo holds a touch 10 m ahead on each frame until the panda reaches a given z, with
 * an optional callback that samples state. Tests compare animator state names, positions, agent
 * speed and guide states.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The guides of the map, built by the host's "map" builder and driven by its input commands: the panda
/// starts 54 m in front of the cat's guide position, facing it.
public class GuideTests
{
	static Player Map()
	{
		Player player = new Player();
		player.Start("map");
		player.Wait(0.5f);
		Panda.position = new Vector3(100f, 0.5f, 40f);
		player.Wait(0.5f);
		return player;
	}

	static Transform Panda { get { return Player.Find("Panda").transform; } }

	static Transform Squirrel { get { return Player.Find("Squirrel").transform; } }

	static Vector3 CatGuide { get { return Player.Find("CatGuidePosition").transform.position; } }

	static string SquirrelState { get { return Player.Find("SquirrelModel").GetComponent<Animator>().CurrentStateName(); } }

	/// Rides straight on (a touch held 10 m ahead of the panda) until the panda reaches z, calling each frame back.
	static void RideTo(Player player, float z, System.Action each = null)
	{
		// Bounded at 3600 frames, so a stuck ride ends instead of looping on.
		for (int i = 0; i < 3600 && Panda.position.z < z; i++)
		{
			// The point is lowered 0.5 m, back to ground level, because the panda stands at y 0.5.
			Vector3 p = Camera.main.WorldToScreenPoint(Panda.position + new Vector3(0f, -0.5f, 10f));
			player.Press(new Vector2(p.x, p.y));
			player.Wait(Player.FrameTime);
			if (each != null) each();
		}
		player.Release();
	}

	/// The squirrel called by the cat's head, once it has come to the panda.
	static Player Called()
	{
		Player player = Map();
		player.Run("event CatHead Show");
		player.Run("tap CatHead");
		player.Wait(3f);
		return player;
	}

	[Fact]
	public void TheCatsHeadSendsTheSquirrelAheadToTheCatWhereItWaves()
	{
		Player player = Called();
		Assert.Equal("lookme", SquirrelState);
		// The squirrel waits 3 to 6.1 m ahead of the panda on the x 100 line.
		Assert.InRange(Squirrel.position.z - Panda.position.z, 3f, 6.1f);
		Assert.Equal(100f, Squirrel.position.x, 1);

		float lead = 10f;
		// lead keeps the smallest gap seen during the ride; staying above 0 means the squirrel
		// stayed ahead the whole way.
		RideTo(player, 60f, () => lead = Mathf.Min(lead, Squirrel.position.z - Panda.position.z));
		Assert.Equal("run", SquirrelState);
		Assert.True(lead > 0f && Squirrel.position.z > 60f);

		player.Wait(3f);
		Assert.Equal("lookme", SquirrelState);
		RideTo(player, 86f);
		player.Wait(4f);
		Transform model = Player.Find("SquirrelModel").transform;
		// At the cat the model stands within 1 m of the guide position with its collider enabled.
		Assert.True(Vector3.Distance(model.position, CatGuide) < 1f);
		Assert.Equal("lookme", SquirrelState);
		Assert.True(model.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void GuideToLeadsTheGuideThroughItsStates()
	{
		Player player = Map();
		Transform guide = Player.Find("Guide").transform;
		GuideFSM fsm = guide.GetComponent<GuideFSM>();
		List<GuideStates> states = new List<GuideStates>();
		float nearest = float.MaxValue;
		System.Action seen = () =>
		{
			// A state is recorded only when it differs from the last one, which builds the
			// sequence of states visited.
			if (states.Count == 0 || states.Last() != fsm.State) states.Add(fsm.State);
			nearest = Mathf.Min(nearest, Vector3.Distance(guide.position, CatGuide));
		};
		player.Run("event Guide GuideTo CatGuidePosition");
		for (int i = 0; i < 120; i++)
		{
			player.Wait(Player.FrameTime);
			seen();
		}
		// Within 120 frames of GuideTo the guide follows, then waits, stopped between z 50 and 60.
		Assert.Equal(new[] { GuideStates.following, GuideStates.waiting }, states);
		Assert.InRange(guide.position.z, 50f, 60f);

		RideTo(player, 75f, seen);
		for (int i = 0; i < 180; i++)
		{
			player.Wait(Player.FrameTime);
			seen();
		}
		Assert.Equal(GuideStates.guiding, states[2]);
		// Guiding is the third state reached, and the guide comes within 2.3 m of the cat's
		// position.
		Assert.True(nearest < 2.3f);

		player.Run("event Guide Leave");
		player.Wait(3f);
		Assert.Equal(GuideStates.inactive, fsm.State);
		// After Leave the inactive guide is parked at (-300, 0, -50).
		Assert.Equal(new Vector3(-300f, 0f, -50f), guide.position);
	}

	[Fact]
	public void TooFarFromTheStoppedPandaTheSquirrelRunsBackFast()
	{
		Player player = Called();
		NavMeshAgent agent = Squirrel.GetComponent<NavMeshAgent>();
		float waitingAt = Squirrel.position.z;
		// Moving the panda back to z 16 leaves it far from the waiting squirrel, which runs back
		// at speed 9 and then waits again at its usual speed of 8.
		Panda.position = new Vector3(100f, 0.5f, 16f);
		player.Wait(0.5f);
		Assert.Equal("run", SquirrelState);
		Assert.Equal(9f, agent.speed);
		Assert.True(Squirrel.position.z < waitingAt - 2f);

		player.Wait(4f);
		Assert.Equal("lookme", SquirrelState);
		Assert.InRange(Squirrel.position.z - Panda.position.z, 3f, 6.1f);
		Assert.Equal(8f, agent.speed);
	}

	[Fact]
	public void DeselectedTheSquirrelRunsOffAndIsDoneOnceOffScreen()
	{
		Player player = Called();
		// A second tap on the cat's head deselects the squirrel.
		player.Run("tap CatHead");
		player.Wait(0.5f);
		Assert.Equal("run", SquirrelState);
		Assert.True(Squirrel.position.z > 48f);
		Assert.False(Player.Find("SquirrelIcon").activeSelf);

		player.Wait(2f);
		// Once off screen the squirrel is reset to the origin, its animator is turned off and its
		// icon comes back.
		Assert.Equal(Vector3.zero, Squirrel.position);
		Assert.False(Player.Find("SquirrelModel").GetComponent<Animator>().enabled);
		Assert.True(Player.Find("SquirrelIcon").activeSelf);
	}

	[Fact]
	public void CalledToAnotherAnimalWhileWaitingTheSquirrelStepsOffAndWaitsAgain()
	{
		Player player = Called();
		// Called to the cow while waiting, the squirrel ends up waiting again 3 to 6.1 m from the
		// panda.
		player.Run("event CowHead Show");
		player.Run("tap CowHead");
		player.Wait(1f);
		Assert.Equal("lookme", SquirrelState);
		Assert.InRange(Vector3.Distance(Squirrel.position, Panda.position), 3f, 6.1f);
	}

	[Fact]
	public void TheGuideTurningLeftTurnsItsTailLeftAndBack()
	{
		Map();
		Transform guide = Player.Find("Guide").transform;
		GuideBehaviour behaviour = guide.GetComponent<GuideBehaviour>();
		Animator animator = guide.GetComponent<Animator>();
		// Thirty updates with no turn settle Turn at 0.
		for (int i = 0; i < 30; i++) behaviour.UpdateTailMovement();
		Assert.Equal(0f, animator.GetFloat("Turn"));
		// A yaw of -10 gives a negative Turn that eases toward 0 on the next update; turning back
		// to identity pushes it positive.
		guide.rotation = Quaternion.Euler(0f, -10f, 0f);
		behaviour.UpdateTailMovement();
		float left = animator.GetFloat("Turn");
		Assert.True(left < 0f);
		behaviour.UpdateTailMovement();
		Assert.True(animator.GetFloat("Turn") > left && animator.GetFloat("Turn") < 0f);

		guide.rotation = Quaternion.identity;
		behaviour.UpdateTailMovement();
		Assert.True(animator.GetFloat("Turn") > 0f);
	}
}
