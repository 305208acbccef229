/*
 * Drives the map scene frame by frame through the host player and checks the animals only through
 * what the engine logs and what the scene objects hold. Engine.Lines is read back as text: Count
 * matches a line's ending, Anims pulls one animator's states out of lines containing "anim: ", and
 * At reads the game time a line opens with. Each test builds its own player, mostly through Near,
 * then advances time with Wait, Frame or Until. Until fails the test as soon as its frame budget
 * runs out, so every budget is an upper bound on game time.
 */
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;

/// The animals on the map, part 1: the "map" scene, the panda set down near an animal's loader,
/// the animal's additive scene and its state machine.
public class Animals1Tests
{
	/// The map with the panda set down `distance` in front of the animal's loader, after `seconds`.
	static Player Near(AnimalType animal, float seconds, float distance = 8f)
	{
		// A fresh Player per call keeps each test's log and scene separate from the others.
		Player player = new Player();
		player.Start("map");
		player.Frame();
		// Moving the panda along negative z puts it `distance` units before the loader, e.g. 8
		// units back for the default.
		Player.Find("Panda").transform.position = MapScene.AnimalPlace(animal) + new Vector3(0f, 0f, -distance);
		player.Wait(seconds);
		return player;
	}

	/// Runs frames until the condition holds (at most `seconds`), and one more.
	static void Until(Player player, System.Func<bool> condition, float seconds = 30f)
	{
		// The budget is seconds * 60 frames, e.g. 180 frames for 3 s; the condition is checked
		// before every frame, so one that already holds runs no frames here.
		for (int i = 0; i < seconds * 60f && !condition(); i++) player.Frame();
		Assert.True(condition());
		// This extra frame lets effects of the state change that just happened be logged before
		// the caller asserts.
		player.Frame();
	}

	static int Count(string line)
	{
		// EndsWith lets a line carry a time prefix before the text, so callers pass only its tail,
		// e.g. "sound: play ringing ringing".
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	/// The states an animator played, but its empty one.
	static string[] Anims(string animator)
	{
		// The trailing space after the animator keeps "Dog" from also matching "DogPath" lines.
		// The offset skips "anim: " (6 chars), the name and one space: "anim: Dog walk" yields
		// "walk".
		return Engine.Lines.Where(l => l.Contains("anim: " + animator + " ")).Select(l => l.Substring(l.IndexOf("anim: ") + 7 + animator.Length))
			.Where(a => a != "EmptyState").ToArray();
	}

	static AnimalStateMachine Machine(AnimalType animal)
	{
		return AnimalMapScenes.GetAnimalFromType(animal).animalStateMachine;
	}

	static AnimalState Current(AnimalType animal)
	{
		// currentState is read by name through SceneKit; it is null after an interrupt, which the
		// interrupt test relies on.
		return SceneKit.Get<AnimalState>(Machine(animal), "currentState");
	}

	[Fact]
	public void RidingPastTheDogLoadsItsSceneTheDogWavesAndLeavingUnloadsIt()
	{
		Player player = new Player();
		player.Start("map");
		player.Wait(0.5f);
		Vector3 place = MapScene.AnimalPlace(AnimalType.Dog);
		Transform panda = Player.Find("Panda").transform;
		// The panda starts 42 units behind the dog and 4 to the side, far enough that the dog's
		// scene is not yet loaded.
		panda.position = place + new Vector3(-4f, 0.5f, -42f);
		player.Wait(0.5f);
		Assert.Null(Player.Find("DogInMapScene"));

		// The pressed point is projected from 25 units ahead at the panda's ground height, the 0.5
		// lift above being taken back off.
		Vector3 ahead = Camera.main.WorldToScreenPoint(panda.position + new Vector3(0f, -0.5f, 25f));
		player.Press(new Vector2(ahead.x, ahead.y));
		Until(player, () => AnimalMapScenes.GetAnimalFromType(AnimalType.Dog) != null, 3f);
		Dog dog = (Dog)AnimalMapScenes.GetAnimalFromType(AnimalType.Dog);
		Assert.Equal(place, dog.transform.position);
		Assert.Null(AnimalMapScenes.GetAnimalFromType(AnimalType.Cat));
		// The hello is checked only once the ringing has played exactly one time.
		Until(player, () => Count("sound: play ringing ringing") == 1, 6f);
		player.Wait(0.5f);
		Assert.Equal(1, Count("sound: play DogVoiceHello DogVoiceHello"));
		Assert.Equal("standwave", dog.dogModelAnimator.CurrentStateName());
		Assert.True(dog.headLookObject.isWatchingTarget);

		// Past 11 units beyond the dog it stops watching, but its scene stays loaded until the
		// panda is more than 35 units past.
		Until(player, () => panda.position.z > place.z + 11f, 3f);
		Assert.False(dog.headLookObject.isWatchingTarget);
		Until(player, () => AnimalMapScenes.GetAnimalFromType(AnimalType.Dog) == null, 6f);
		Assert.True(panda.position.z > place.z + 35f);
		Assert.Null(Player.Find("DogInMapScene"));
		Assert.Equal("EmptyState", dog.dogModelAnimator.CurrentStateName());
		// The additive load must have happened exactly once for the whole ride.
		Assert.Equal(1, Count("scene: doginmapscene (additive)"));
	}

	[Fact]
	public void TheAnimalLooksAtThePassingPandaWavesOnceSaysHelloAndPausesForCinematics()
	{
		Player player = Near(AnimalType.Dog, 1f);
		Dog dog = (Dog)AnimalMapScenes.GetAnimalFromType(AnimalType.Dog);
		player.Run("event DogWatchZone AnimalWaveAtPanda");
		player.Wait(0.5f);
		Assert.True(dog.headLookObject.isWatchingTarget);
		Assert.Equal(1, Count("sound: play DogVoiceHello DogVoiceHello"));
		Assert.Equal("standwave", dog.dogModelAnimator.CurrentStateName());
		Assert.False(Machine(AnimalType.Dog).waitingOpportunityToWaveAtPanda);
		Vector3 toPanda = ZenleTixPostman.zenleTixPostman.pandaHeadPoint.position - dog.headLookObject.transform.position;
		// The head counts as looking at the panda when its forward is within 30 degrees of the
		// direction to the panda's head point.
		Assert.InRange(Vector3.Angle(dog.headLookObject.transform.forward, toPanda), 0f, 30f);

		player.Wait(2f);
		Assert.Equal("standidle", dog.dogModelAnimator.CurrentStateName());
		player.Run("event DogWatchZone AnimalStopWaveAtPanda");
		player.Wait(1f);
		Assert.False(dog.headLookObject.isWatchingTarget);
		Assert.Equal(1, Count("sound: play DogVoiceHello DogVoiceHello"));

		Machine(AnimalType.Dog).PauseAnimations();
		// Ten paused seconds must neither change the state nor let the animator run.
		player.Wait(10f);
		Assert.IsType<DogStateStandIdle>(Current(AnimalType.Dog));
		Assert.Equal(0f, dog.dogModelAnimator.speed);
		Machine(AnimalType.Dog).PlayAnimations();
		player.Wait(6f);
		Assert.IsNotType<DogStateStandIdle>(Current(AnimalType.Dog));
	}

	[Fact]
	public void TheDogFetchesCleansPlacesAndPutsBackItsBone()
	{
		Player player = Near(AnimalType.Dog, 0.1f);
		Transform bone = Player.Find("DogBone").transform, brush = Player.Find("DogBrush").transform;
		Until(player, () => Current(AnimalType.Dog) is DogStateGotoCleaning);
		Assert.Equal("DogMouth", bone.parent.name);
		Until(player, () => Anims("Dog").Contains("cleaning"));
		player.Wait(1f);
		Assert.Equal(Vector3.one, brush.localScale);
		Assert.Equal(Player.Find("DogPaw").transform.position, brush.position);
		Until(player, () => Current(AnimalType.Dog) is DogStateGotoIdle, 60f);
		Assert.Equal("DogInMapScene", bone.parent.name);
		Assert.Equal(new Vector3(3f, 0f, 2f), bone.localPosition);
		Until(player, () => Current(AnimalType.Dog) is DogStateStandIdle);
		// Take asks for one more entry than the list holds, so any extra animation played makes
		// the comparison fail.
		Assert.Equal(new[] { "standidle", "walk", "walk", "toCrouch", "cleaning", "walk", "holdingBone", "walk", "holdingBone",
			"walk", "holdingBone", "walk", "standidle", "walk", "standidle" }, Anims("Dog").Take(16));
		Assert.Equal(new[] { "DogPathGotoBone", "DogPathGotoCleaning", "DogPathPlaceBone", "DogPathPlaceBone2", "DogPathPlaceBone3",
			"DogPathPutBoneBack", "DogPathGotoIdle" }, Anims("DogPath").Take(8));
		// A range is accepted because the number of brushing sounds varies from run to run.
		Assert.InRange(Count("sound: play dogBrushingBone dogBrushingBone"), 6, 10);
		Assert.Equal(3, Count("sound: play dogVoiceHuh dogVoiceHuh"));
	}

	[Fact]
	public void TheCatChasesTheMiceFromItsCake()
	{
		Player player = Near(AnimalType.Cat, 0.1f);
		AnimalState start = Current(AnimalType.Cat); // the machine starts at random by either cake side
		bool leftFirst = start is CatStateIdle;
		Assert.True(leftFirst || start is CatStateIdleLeft);
		System.Type[] cycle = { typeof(CatChaseLeftState), typeof(CatStateIdleLeft), typeof(CatChaseRightState), typeof(CatStateIdle) };
		// When the right side comes first the cycle is rotated by two: ChaseRight, Idle,
		// ChaseLeft, IdleLeft.
		foreach (System.Type state in leftFirst ? cycle : cycle.Skip(2).Concat(cycle.Take(2)))
			Until(player, () => Current(AnimalType.Cat).GetType() == state);
		Assert.Equal(new[] { "run", "runToIdle", "idle", "astonishedLookRight", "idleToRun", "run" }, Anims("Mouse2"));
		string[] left = { "angryjumpleft", "run", "runhit", "run", "hitmouse", "catchbreath", "run", "standile", "standile" };
		string[] right = { "angryjumpright", "run", "runhit", "run", "hitmouse", "catchbreath", "run", "standile", "standile" };
		// SkipLast drops the final "standile" of the second chase, which the cat has not played
		// yet when the cycle ends.
		Assert.Equal(new[] { "standile", "standile" }.Concat(leftFirst ? left.Concat(right) : right.Concat(left)).SkipLast(1), Anims("Cat"));
		string[] leftPath = { "CatChaseMouse1", "CatChaseLeftReturn" }, rightPath = { "CatChaseMouse2", "CatChaseMouse2Return" };
		Assert.Equal(leftFirst ? leftPath.Concat(rightPath) : rightPath.Concat(leftPath), Anims("CatPath"));
		Assert.Equal(new[] { "Mouse1RunTable", "Mouse1Escape" }, Anims("Mouse1Path"));
		Assert.Contains("jumpOffTheTable", Anims("Mouse1"));
		Assert.Equal(2, Count("sound: play catYell catYell"));
		// each runhit plays on to its hit at 0.3 s
		string[] cat = Engine.Lines.Where(l => l.Contains("anim: Cat ")).ToArray();
		// A runhit counts as a hit only if the cat's next state begins at least 0.3 s later; i
		// stops one short of the end so cat[i + 1] exists.
		int hits = Enumerable.Range(0, cat.Length - 1).Count(i => cat[i].EndsWith(" runhit") && At(cat[i + 1]) - At(cat[i]) >= 0.3f);
		Assert.Equal(2, hits);
		Assert.Equal(hits, Count("sound: play catHittingBroom catHittingBroom"));
		Assert.Equal(2, Count("sound: play mouse mouse loop"));
	}

	/// The game time a printed line carries.
	static float At(string line)
	{
		return float.Parse(line.Substring(1, line.IndexOf(']') - 1), System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void TheMachineStartsAtRandomAmongItsStartStates()
	{
		Player player = Near(AnimalType.Cat, 0.1f);
		AnimalStateMachine machine = Machine(AnimalType.Cat);
		System.Collections.Generic.HashSet<System.Type> starts = new System.Collections.Generic.HashSet<System.Type>();
		// Twenty restarts are expected to reach both start states; the set keeps each type only
		// once.
		for (int i = 0; i < 20; i++)
		{
			machine.InterruptStateMachine();
			machine.StartAtRandomState();
			starts.Add(Current(AnimalType.Cat).GetType());
		}
		// Ordering by name makes the check independent of which start came first.
		Assert.Equal(new[] { typeof(CatStateIdle), typeof(CatStateIdleLeft) }, starts.OrderBy(t => t.Name));
	}

	[Fact]
	public void AFinishedStateHandsOverToItsNextState()
	{
		Player player = Near(AnimalType.Cat, 0.1f);
		AnimalState first = Current(AnimalType.Cat);
		Until(player, () => Current(AnimalType.Cat) != first);
		Assert.Same(first.nextState, Current(AnimalType.Cat));
	}

	[Fact]
	public void TheWaveIsHeldUntilTheStateCanWave()
	{
		Player player = Near(AnimalType.Cat, 0.1f);
		Until(player, () => Anims("Cat").Contains("runhit"));
		player.Run("event CatWatchZone AnimalWaveAtPanda");
		Until(player, () => Anims("Cat").Contains("catchbreath"));
		Assert.Equal(0, Count("sound: play CatVoiceHello CatVoiceHello"));
		Assert.True(Machine(AnimalType.Cat).waitingOpportunityToWaveAtPanda);
		Until(player, () => Anims("Cat").Contains("wave"));
		Assert.Equal(1, Count("sound: play CatVoiceHello CatVoiceHello"));
		// The last path played must be the return of whichever chase ran, so the wave waited for
		// it.
		Assert.Equal(Anims("CatPath").Contains("CatChaseMouse2") ? "CatChaseMouse2Return" : "CatChaseLeftReturn", Anims("CatPath").Last());
	}

	[Fact]
	public void AnInterruptStopsTheStateAndPutsTheAnimalBack()
	{
		Player player = Near(AnimalType.Cat, 0.1f);
		Until(player, () => Anims("Cat").Contains("runhit"));
		Cat cat = (Cat)AnimalMapScenes.GetAnimalFromType(AnimalType.Cat);
		Machine(AnimalType.Cat).InterruptStateMachine();
		// "anim: Cat" without a trailing space also matches CatPath lines, so this snapshot covers
		// both animators.
		int lines = Engine.Lines.Count(l => l.Contains("anim: Cat"));
		player.Wait(10f);
		Assert.Null(Current(AnimalType.Cat));
		Assert.Equal("EmptyState", cat.catModelAnimator.CurrentStateName());
		Assert.Equal("EmptyState", cat.catPathAnimator.CurrentStateName());
		// An unchanged count shows neither the cat nor its path logged any state after the
		// interrupt.
		Assert.Equal(lines, Engine.Lines.Count(l => l.Contains("anim: Cat")));
		Assert.Equal("EmptyState", Player.Find("Mouse2").GetComponent<Animator>().CurrentStateName());
	}

	[Fact]
	public void TheRacoonChecksTheFruitAtHisStallAndWaves()
	{
		Player player = Near(AnimalType.Racoon, 0.1f);
		Until(player, () => Current(AnimalType.Racoon) is RacoonStateCheckFruits);
		Until(player, () => Anims("Racoon").Contains("checkfruit"));
		player.Run("event RacoonWatchZone AnimalWaveAtPanda");
		player.Wait(0.5f);
		Assert.Equal(1, Count("sound: play RacoonVoiceHello RacoonVoiceHello"));
		Assert.Equal("wave", Anims("Racoon").Last());
		player.Wait(2f);
		player.Run("event RacoonWatchZone AnimalStopWaveAtPanda");
		Until(player, () => Current(AnimalType.Racoon) is RacoonStateIdle);
		// This list fixes the whole sequence, showing that "wave" came between two "checkfruit"
		// states and was played only once.
		Assert.Equal(new[] { "idle", "walk", "checkfruit", "wave", "checkfruit", "checkfruit", "walk", "checkfruit", "walk", "idle" }, Anims("Racoon"));
		Assert.Equal(new[] { "RacoonPathGoingCheckFruits1", "RacoonPathGoingCheckFruits2", "RacoonPathGoingCheckFruits3" }, Anims("RacoonPath"));
		Assert.Equal(1, Count("sound: play RacoonVoiceHello RacoonVoiceHello"));
	}

	[Fact]
	public void TheHippoHammersShovelsCementAndLaysBricks()
	{
		Player player = Near(AnimalType.Hippo, 1f);
		player.Run("event HippoWatchZone AnimalWaveAtPanda");
		player.Wait(0.5f);
		Assert.Equal("idlewave", Anims("Hippo").Last());
		Assert.Equal(1, Count("sound: play HippoVoiceHello HippoVoiceHello"));
		player.Run("event HippoWatchZone AnimalStopWaveAtPanda");
		Until(player, () => Anims("Hippo").Contains("hammer"));
		Assert.Equal("HippoHand", Player.Find("HippoHammer").transform.parent.name);
		Until(player, () => Current(AnimalType.Hippo) is HippoStateShoveling);
		Assert.Equal("HippoInMapScene", Player.Find("HippoHammer").transform.parent.name);
		Until(player, () => Anims("Hippo").Contains("shovelSand"));
		player.Wait(5f);
		Assert.Equal("HippoHand", Player.Find("HippoShovel").transform.parent.name);
		// A nonzero z angle shows the cement mixer body has been tilted.
		Assert.NotEqual(0f, Player.Find("CementBlenderBody").transform.eulerAngles.z);
		Until(player, () => Current(AnimalType.Hippo) is HippoStateGotoBricks);
		Assert.True(Player.Find("HippoSand").GetComponent<ParticleSystem>().isPlaying);
		Until(player, () => Current(AnimalType.Hippo) is HippoStateGotoLadders);
		// Each of the three bricks must sit exactly on its wall place.
		for (int i = 1; i <= 3; i++)
			Assert.Equal(Player.Find("HippoWallPlace" + i).transform.position, Player.Find("HippoBrick" + i).transform.position);
		Assert.Equal(new[] { "HippoPathGotoLadders", "HippoPathGotoLadders", "HippoPathUpLadder", "HippoPathDownLadder", "HippoPathGotoShoveling",
			"HippoPathGotoBricks", "HippoPathGotoLadders" }, Anims("HippoPath"));
		// SkipWhile drops the states before "takehammer", including the wave at the start of the
		// test.
		Assert.Equal(new[] { "takehammer", "hammer", "hammer_put", "downladder", "walk", "takeShovel", "shovelSand", "putShovel", "walk",
			"placeBrick_loop_01", "placeBrick_loop_02", "placeBrick_loop_03", "walk" }, Anims("Hippo").SkipWhile(a => a != "takehammer"));
	}
}
