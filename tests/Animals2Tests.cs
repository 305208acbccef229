using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;

/// The pig and its yard ducks, the elephant, the monkey and the sheep on the map: the "map" scene
/// with the panda put by the animal's loader, which loads the animal's scene; waves sent as the watch zone sends them.
public class Animals2Tests
{
	/// The map with the panda standing at offset from the animal's place, after some seconds.
	static Player Near(AnimalType animal, Vector3 offset, float seconds)
	{
		// Unlike Animals1Tests, no frame runs before the panda is moved.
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

	/// Runs frames until the condition holds, at most `seconds`: waits that the game's random times and choices decide.
	static void Until(Player player, System.Func<bool> condition, float seconds)
	{
		// Unlike Animals1Tests, no extra frame runs after the condition holds.
		for (int i = 0; i < seconds * 60f && !condition(); i++) player.Frame();
		Assert.True(condition());
	}

	static AnimalState Current(AnimalType animal)
	{
		return SceneKit.Get<AnimalState>(AnimalMapScenes.GetAnimalFromType(animal).animalStateMachine, "currentState");
	}

	/// The door opens by itself, the ducks walk out, the pig walks to push it shut (waving at the panda on
	/// the way), the ducks run back in when he comes, he walks back and sits.
	[Fact]
	public void ThePigPushesTheDoorShutAndTheYardDucksRunBackIn()
	{
		Player player = Near(AnimalType.Pig, new Vector3(0f, 0f, -10f), 0.1f);
		// The ducks are gathered once, before the door opens.
		Duck[] ducks = Object.FindObjectsOfType<Duck>();
		Animator pig = Player.Find("Pig").GetComponent<Animator>();
		Until(player, () => Current(AnimalType.Pig) is PigStatePushDuck, 14f); // the door opens after 4-6 s, the pig jumps up 5-6 s later
		Assert.Equal(1, Count("sound: play fenceOpen fenceOpen"));
		Assert.All(ducks, d => Assert.Equal(DuckWayPointType.Outside, d.currentWayPoint.Type));
		player.Wait(0.5f);
		Assert.Equal("Walk", pig.CurrentStateName());

		player.Run("event PigWatchZone AnimalWaveAtPanda");
		player.Wait(0.1f);
		Assert.Equal("StandWave", pig.CurrentStateName());
		Assert.Equal(1, Count("sound: play PigVoiceHello PigVoiceHello"));
		Until(player, () => Count("sound: play fenceClose fenceClose") == 1 // after 5 s of walking, 2 s of waving
			&& Quaternion.Angle(Quaternion.identity, Player.Find("Gate").transform.localRotation) < 1f, 8f);
		Assert.All(ducks, d => Assert.Equal(DuckWayPointType.Inside, d.currentWayPoint.Type));
		// Three lines ending in "Model run" are expected, one per run back in.
		Assert.Equal(3, Engine.Lines.Count(l => l.EndsWith("Model run")));
		Until(player, () => pig.CurrentStateName() == "PickUpGameBoy", 7f);
		Assert.Equal(Player.Find("PigSitPosition").transform.position, pig.transform.position);
	}

	/// A pen's way point whose only near point is the one the duck came from has no next point (the duck idles).
	[Fact]
	public void AWayPointNearOnlyTheLastOneGivesNoNextPoint()
	{
		Near(AnimalType.Pig, new Vector3(0f, 0f, -10f), 0.1f);
		DuckWayPoint corner = Player.Find("WayPointsIn0").GetComponent<DuckWayPoint>();
		DuckWayPoint last = Player.Find("WayPointsIn1").GetComponent<DuckWayPoint>();
		// The private near-points list is replaced, so the only neighbour is the point the duck
		// came from.
		SceneKit.Set(corner, "nearByPoints", new[] { last });
		Assert.Null(corner.GetNextWayPointRandomly(last));
	}

	/// The elephant lifts the dumbbells lying down (sweating), waves at the panda on his way to rest,
	/// drinks or wipes his face, skips rope (sweating standing) and goes back to rest.
	[Fact]
	public void TheElephantLiftsRestsSkipsRopeAndSweats()
	{
		Player player = Near(AnimalType.Elephant, new Vector3(0f, 0f, -10f), 2f);
		player.Run("event ElephantWatchZone AnimalWaveAtPanda");
		player.Wait(2f);
		Assert.Equal("liftings", Player.Find("ElephantModel").GetComponent<Animator>().CurrentStateName());
		Assert.True(Player.Find("LayDownParticle").GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal("ElephantHand1", Player.Find("Dumbbell1").transform.parent.name);
		player.Wait(5.5f);
		Assert.Equal("wave", Player.Find("ElephantModel").GetComponent<Animator>().CurrentStateName());
		Assert.Equal(1, Count("sound: play elephantVoiceHello elephantVoiceHello"));
		Assert.False(Player.Find("LayDownParticle").GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal("ElephantInMapScene", Player.Find("Dumbbell1").transform.parent.name);
		// after each rest he walks back to lift (always after wiping his face, at random after a drink) or to skip rope
		Until(player, () => Player.Find("ElephantModel").GetComponent<Animator>().CurrentStateName() == "skipping", 600f);
		player.Wait(0.5f);
		// "anim: Elephant " with its space leaves out ElephantModel lines, and the last word is
		// the clip name.
		string[] walks = Engine.Lines.Where(l => l.Contains("anim: Elephant ")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).Where(a => a != "EmptyState").ToArray();
		// For example, "LiftToRest RestToLift LiftToWipeFace WipeFaceToLift LiftToRest
		// RestToSkipping" matches. The walk to skipping always follows a rest.
		Assert.Matches("^((LiftToRest RestToLift|LiftToWipeFace WipeFaceToLift) )*LiftToRest RestToSkipping$", string.Join(" ", walks));
		// Each LiftToRest walk has exactly one drink.
		Assert.Equal(walks.Count(w => w == "LiftToRest"), Count("anim: ElephantModel Drink"));
		Assert.Equal(walks.Count(w => w == "LiftToWipeFace"), Count("anim: ElephantModel useTowel"));
		Assert.True(Player.Find("StandParticle").GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal("ElephantHand1", Player.Find("Rope").transform.parent.name);
		Assert.Equal(1, Count("sound: play elephantVoiceSkipping elephantVoiceSkipping"));
	}

	/// Paused (a cinematic) while its wave is held, the animal stops waving when resumed; later pauses resume its walk at
	/// once. `waving` tells when its wave has begun.
	static void ResumedAfterAHeldWave(AnimalType animal, string name, System.Func<bool> waving)
	{
		Player player = Near(animal, new Vector3(0f, 0f, -10f), 2f);
		AnimalStateMachine machine = AnimalMapScenes.GetAnimalFromType(animal).animalStateMachine;
		Animator path = Player.Find(name).GetComponent<Animator>();
		player.Run("event " + name + "WatchZone AnimalWaveAtPanda");
		Until(player, waving, 10f);
		player.Wait(0.5f);
		machine.PauseAnimations();
		player.Wait(0.5f);
		// Right after the first resume, the path animator is still at 0 for the held wave, and it
		// is back to 1 after 2.1 s.
		machine.PlayAnimations();
		Assert.Equal(0f, path.speed);
		player.Wait(2.1f);
		Assert.Equal(1f, path.speed);
		machine.PauseAnimations();
		player.Wait(0.5f);
		// A later pause resumes the path at once.
		machine.PlayAnimations();
		Assert.Equal(1f, path.speed);
	}

	[Fact]
	public void TheElephantWalksOnAtOnceWhenResumedAfterAHeldWave()
	{
		ResumedAfterAHeldWave(AnimalType.Elephant, "Elephant", () => Player.Find("ElephantModel").GetComponent<Animator>().CurrentStateName() == "wave");
	}

	/// Interrupted as he picks up the rope, before he holds it, the elephant leaves the rope where it lies.
	[Fact]
	public void AnInterruptBeforeTheRopeIsTakenLeavesTheRopeInPlace()
	{
		Player player = Near(AnimalType.Elephant, new Vector3(0f, 0f, -10f), 2f);
		Transform rope = Player.Find("Rope").transform;
		Vector3 place = rope.position;
		Until(player, () => Player.Find("ElephantModel").GetComponent<Animator>().CurrentStateName() == "pickUpRope", 600f);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Elephant).animalStateMachine.InterruptStateMachine();
		player.Wait(0.5f);
		Assert.Equal(Player.Find("ElephantInMapScene").transform, rope.parent);
		Assert.Equal(place, rope.position);
	}

	/// The monkey stands and waves at the panda, then grinds the rail (sparks while on it) or rides the
	/// slope with a trick, and stands again in between.
	[Fact]
	public void TheMonkeyGrindsTheRailOrRidesTheSlopeWithATrick()
	{
		Player player = Near(AnimalType.Monkey, new Vector3(0f, 0f, -10f), 2f);
		player.Run("event MonkeyWatchZone AnimalWaveAtPanda");
		player.Wait(0.1f);
		// The wave plays on animator layer 1.
		Assert.Equal("waveHand", Player.Find("MonkeyModel").GetComponent<Animator>().CurrentStateName(1));
		Assert.Equal(1, Count("sound: play MonkeyVoiceHello MonkeyVoiceHello"));
		Animator model = Player.Find("MonkeyModel").GetComponent<Animator>();
		int rails = 0, slopes = 0;
		while (rails == 0 || slopes == 0) // each ride is the rail or the slope at random: ride till both were seen
		{
			// More than 8 rides without seeing both kinds fails the test.
			Assert.True(rails + slopes < 8);
			Until(player, () => !(Current(AnimalType.Monkey) is MonkeyStandstill), 5f);
			if (Current(AnimalType.Monkey) is MonkeySkateEdge)
			{
				Until(player, () => model.CurrentStateName() == "slideRailIdle", 3f);
				Assert.Equal("TempParent", model.transform.parent.name);
				Assert.True(Player.Find("Sparks1").GetComponent<ParticleSystem>().enableEmission);
				Assert.Equal(++rails, Count("sound: play monkeyVoiceGrinding monkeyVoiceGrinding"));
			}
			else
			{
				// A slope ride is recognised by one more trick clip being logged.
				Until(player, () => Engine.Lines.Count(l => l.Contains("anim: MonkeyModel trick")) == slopes + 1, 6f);
				Assert.Equal(++slopes, Engine.Lines.Count(l => l.Contains("sound: play monkeyVoiceTrick0")));
				Assert.Equal("SlopePathPoint", Player.Find("TempParent").transform.parent.name);
			}
			Until(player, () => Current(AnimalType.Monkey) is MonkeyStandstill, 12f);
			Assert.False(Player.Find("Sparks1").GetComponent<ParticleSystem>().enableEmission);
			Assert.Equal("Monkey", model.transform.parent.name);
		}
	}

	/// The sheep walks to her seat (waving at the panda on the way), eats her sandwich, relaxes with her
	/// sunglasses on, takes them off, walks to her easel and paints with the brush in her hand.
	[Fact]
	public void TheSheepEatsRelaxesWithSunglassesAndPaints()
	{
		Player player = Near(AnimalType.Sheep, new Vector3(0f, 0f, -10f), 2f);
		Animator model = Player.Find("SheepModel").GetComponent<Animator>();
		player.Run("event SheepWatchZone AnimalWaveAtPanda");
		player.Wait(0.1f);
		Assert.Equal("WalkWave", model.CurrentStateName());
		Assert.Equal(0f, Player.Find("Sheep").GetComponent<Animator>().speed);
		Assert.Equal(1, Count("sound: play SheepVoiceHello SheepVoiceHello"));
		Until(player, () => model.CurrentStateName() == "EatSandwich", 8f);
		Assert.Equal("SheepHand", Player.Find("Sandwich").transform.parent.name);
		Until(player, () => model.CurrentStateName() == "SitIdle", 10f); // she eats 3-6 s
		Assert.Equal("SheepHead", Player.Find("Sunglasses").transform.parent.name);
		Assert.True(Player.Find("SunglassesModel").GetComponent<Renderer>().enabled);
		Until(player, () => model.CurrentStateName().StartsWith("PaintIdle"), 25f); // she relaxes 6-12 s
		Assert.False(Player.Find("SunglassesModel").GetComponent<Renderer>().enabled);
		Assert.StartsWith("PaintIdle", model.CurrentStateName());
		Assert.Equal("SheepHand", Player.Find("Brush").transform.parent.name);
	}

	[Fact]
	public void TheSheepWalksOnAtOnceWhenResumedAfterAHeldWave()
	{
		// The sheep waves as soon as the event arrives, so the wait condition is already met.
		ResumedAfterAHeldWave(AnimalType.Sheep, "Sheep", () => true);
		Assert.True(Current(AnimalType.Sheep) is SheepStateGoingEating);
	}

	/// Interrupted while she relaxes with her sunglasses on, the sheep's sunglasses are put back out of sight.
	[Fact]
	public void AnInterruptWhileSheRelaxesPutsTheSunglassesAwayUnseen()
	{
		Player player = Near(AnimalType.Sheep, new Vector3(0f, 0f, -10f), 2f);
		Until(player, () => Player.Find("SheepModel").GetComponent<Animator>().CurrentStateName() == "SitIdle", 20f);
		Assert.True(Player.Find("SunglassesModel").GetComponent<Renderer>().enabled);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.InterruptStateMachine();
		// This is checked with no frame after the interrupt, so the sunglasses are put away within
		// the call itself.
		Assert.Equal("SheepInMapScene", Player.Find("Sunglasses").transform.parent.name);
		Assert.False(Player.Find("SunglassesModel").GetComponent<Renderer>().enabled);
	}
}
