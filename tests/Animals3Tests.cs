/*
 * Drives the map scene through a Player and checks the animals' routines by reading transforms,
 * animator states and the engine's shared log lines. Each test first uses Near to put the panda 8
 * m before an animal's place, so that animal's scene loads and its machine starts. It then
 * advances game time with Wait or Frame and asserts what must hold at those moments. Count totals
 * every matching line logged so far, so expected numbers include earlier occurrences in the same
 * test. Several tests interrupt a machine with InterruptStateMachine, restart it with
 * StartAtRandomState and count OnStateFinish to check that each state ends once.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The bear, the cow teacher with the baby monkey, the baby cat and the baby hippo on the map: their
/// scenes are loaded by the map's loaders when the panda comes near, waves are sent as the panda's watch zone does.
public class Animals3Tests
{
	/// The map, with the panda just in front of an animal's loader (its scene loads and its machines start).
	static Player Near(AnimalType animalType)
	{
		Player player = new Player();
		player.Start("map");
		Player.Find("Panda").transform.position = Host.Scenes.MapScene.AnimalPlace(animalType) + new Vector3(0f, 0f, -8f);
		// The one-second wait lets the loader load the scene and start the machines before any
		// test reads them.
		player.Wait(1f);
		return player;
	}

	static Transform T(string name)
	{
		// Looks the object up by name on every call, so a test sees where it currently sits after
		// the animals reparent it.
		return Player.Find(name).transform;
	}

	static int Count(string line)
	{
		// Matches by suffix, so whatever a log line carries before the text is ignored.
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	/// The angle between where an object looks (flat) and the panda.
	static float AngleToPanda(string name)
	{
		Vector3 toPanda = T("Panda").position - T(name).position;
		// Zeroing y flattens the vector, so the height difference doesn't add to the angle: with
		// the panda straight ahead the result is 0, with it to one side 90.
		toPanda.y = 0f;
		return Vector3.Angle(T(name).forward, toPanda);
	}

	[Fact]
	public void TheBearShovelsSnowSingsWithTheBirdReturnsItToTheNestAndWaves()
	{
		Player player = Near(AnimalType.Bear);
		// Six seconds after loading, the bear stands at ShovelingPlace with the shovel in hand;
		// eight seconds later it has put the shovel down after three shoveling sounds.
		player.Wait(6f);
		Assert.Equal(T("ShovelingPlace").position, T("Bear").position);
		Assert.Equal("BearHand", T("Shovel").parent.name);
		player.Wait(8f);
		Assert.Null(T("Shovel").parent);
		Assert.Equal(3, Count("sound: play bearShoveling bearShoveling"));
		Assert.Equal(750, T("SnowParticles").GetComponent<ParticleSystem>().particleCount);
		Assert.Equal(Vector3.zero, T("SnowPile").localScale);

		// At 22 s the bear is at the end of the bird path holding the bird; 11 s later the bird is
		// back in the nest.
		player.Wait(8f);
		Assert.Equal(T("BearPathGoingPlayBird3").position, T("Bear").position);
		Assert.Equal("BearHand", T("Bird").parent.name);
		Assert.True(Count("sound: play bearVoiceSing bearVoiceSing") > 0);
		player.Wait(11f);
		Assert.Equal("Nest", T("Bird").parent.name);
		Assert.Equal(1, Count("anim: Bear BearBirdBackToTree"));

		// Sends the wave the watch zone would send; within 1.5 s the bear must face the panda to
		// within 5 degrees.
		player.Run("event BearWatchZone AnimalWaveAtPanda");
		player.Wait(1.5f);
		Assert.Equal("BearShovelWave", T("Bear").GetComponent<Animator>().CurrentStateName());
		Assert.InRange(AngleToPanda("Bear"), 0f, 5f);
		Assert.Equal(1, Count("sound: play BearVoiceHello BearVoiceHello"));
		player.Wait(8f);
		Assert.Equal(T("ShovelingPlace").position, T("Bear").position);
		// Two pick-ups, one at the start and one after the wave, show that the wave returns the
		// bear to shoveling.
		Assert.Equal(2, Count("anim: Bear BearPickUpShovel"));
	}

	[Fact]
	public void AWaveWhileTheBearPicksUpTheShovelWaitsAndHeShovels()
	{
		Player player = Near(AnimalType.Bear);
		Animator bear = T("Bear").GetComponent<Animator>();
		// Steps single frames until the animator reaches BearPickUpShovel, for at most 600 frames,
		// so the wave arrives in the middle of the pick-up.
		for (int i = 0; i < 10 * 60 && bear.CurrentStateName() != "BearPickUpShovel"; i++) player.Frame();
		player.Run("event BearWatchZone AnimalWaveAtPanda");
		player.Wait(4f);
		// SceneKit.Get reads the machine's currentState by name; after the wave the bear must be
		// shoveling again, with the hello sound played once.
		Assert.IsType<BearStateShovelingSnow>(SceneKit.Get<AnimalState>(AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine, "currentState"));
		Assert.Equal(1, Count("sound: play BearVoiceHello BearVoiceHello"));
	}

	static Animator A(string name)
	{
		return Player.Find(name).GetComponent<Animator>();
	}

	[Fact]
	public void TheCowSpinsTheBabyMonkeyThenTheyPlayCatchAndTheCowWaves()
	{
		Player player = Near(AnimalType.Cow);
		// The wave is sent as soon as the scene is up: the cow model waves while the root Cow
		// animator is held at speed 0, then runs at 1 again about 2 s later.
		player.Run("event CowWatchZone AnimalWaveAtPanda");
		player.Wait(0.5f);
		Assert.Equal("Wave", A("CowModel").CurrentStateName());
		Assert.Equal(0f, A("Cow").speed);
		Assert.Equal(1, Count("sound: play CowVoiceHello CowVoiceHello"));
		player.Wait(2f);
		Assert.Equal(1f, A("Cow").speed);

		// During the spin the monkey model hangs from HoldMonkeyPoint; afterwards it is handed
		// back to BabyMonkey at MonkeyEndSpinPosition.
		player.Wait(4f);
		Assert.Equal("HoldMonkeyPoint", T("MonkeyModel").parent.name);
		Assert.Equal("Spin", A("CowModel").CurrentStateName());
		Assert.Equal(1, Count("sound: play monkeyRotating monkeyRotating"));
		player.Wait(3.5f);
		Assert.Equal("BabyMonkey", T("MonkeyModel").parent.name);
		Assert.Equal(T("MonkeyEndSpinPosition").position, T("BabyMonkey").position);

		// The game of catch has two throws and two catches each. The ball then rests within 1 mm
		// of local point (1, 0.15, -1) of CowInMapScene, and a second WalkToSpin shows the routine
		// starting over.
		player.Wait(12f);
		Assert.Equal(2, Count("anim: CowModel Throwing"));
		Assert.Equal(2, Count("anim: MonkeyModel Throwing"));
		Assert.Equal(2, Count("anim: CowModel Catch"));
		Assert.Equal(2, Count("anim: MonkeyModel Catch"));
		Assert.InRange(Vector3.Distance(T("CowInMapScene").TransformPoint(new Vector3(1f, 0.15f, -1f)), T("Ball").position), 0f, 0.001f);
		Assert.Equal(2, Count("anim: Cow WalkToSpin"));
	}

	/// A spin interrupted (the scene kept, its machine stopped) and started again ends once: its state's finish is sent once.
	[Fact]
	public void AnInterruptedSpinFinishesOnceWhenStartedAgain()
	{
		Player player = Near(AnimalType.Cow);
		AnimalStateMachine cow = Player.Find("Cow").GetComponent<AnimalStateMachine>();
		CowMonkeySpinningState spinning = Player.Find("Cow").GetComponent<CowMonkeySpinningState>();
		// Three seconds in, the spin is under way when the machine is stopped and started again,
		// with the scene kept.
		player.Wait(3f);
		cow.InterruptStateMachine();
		cow.StartAtRandomState();
		int finishes = 0;
		// Subscribed only after the restart, so only finishes from the restarted run count. One
		// WalkToBallInitialPosition and one finish show the spin ended once.
		spinning.OnStateFinish += s => finishes++;
		player.Wait(9f);
		Assert.Equal(1, Count("anim: Cow WalkToBallInitialPosition"));
		Assert.Equal(1, finishes);
	}

	/// A game of catch interrupted after the cow's first catch, started again: the next game has its two catches and ends once.
	[Fact]
	public void AnInterruptedGameOfCatchStartsAfreshWhenStartedAgain()
	{
		Player player = Near(AnimalType.Cow);
		AnimalStateMachine cow = Player.Find("Cow").GetComponent<AnimalStateMachine>();
		CowMonkeyPlayBallState playBall = Player.Find("Cow").GetComponent<CowMonkeyPlayBallState>();
		// Frames until the cow's first catch is logged (at most 1800), then half a second more, so
		// the interrupt lands mid-game.
		for (int i = 0; i < 1800 && Count("anim: CowModel Catch") == 0; i++) player.Frame();
		player.Wait(0.5f);
		cow.InterruptStateMachine();
		cow.StartAtRandomState();
		int finishes = 0;
		playBall.OnStateFinish += s => finishes++;
		// Baselines taken after the restart, so the assertions check that the next game alone adds
		// exactly two throws and two catches.
		int throws = Count("anim: CowModel Throwing"), catches = Count("anim: MonkeyModel Catch");
		player.Wait(22f);
		// Two lines: one for the interrupted game and one for the fresh game.
		Assert.Equal(2, Count("anim: Cow WalkToBallInitialPosition"));
		Assert.Equal(throws + 2, Count("anim: CowModel Throwing"));
		Assert.Equal(catches + 2, Count("anim: MonkeyModel Catch"));
		Assert.Equal(1, finishes);
	}

	[Fact]
	public void TheBallFliesFromTheCowToTheMonkeysTarget()
	{
		Player player = Near(AnimalType.Cow);
		BallThrower ball = T("Ball").GetComponent<BallThrower>();
		// Waits up to 3600 frames for the throw to start, then samples the ball's highest y on
		// every frame while it flies.
		for (int i = 0; i < 3600 && !ball.IsRunning(); i++) player.Frame();
		float start = Time.time, top = 0f;
		Vector3 target = T("MonkeyBallTarget").position;
		for (int i = 0; i < 3600 && ball.IsRunning(); i++)
		{
			player.Frame();
			top = Mathf.Max(top, ball.transform.position.y);
		}
		Assert.InRange(Vector3.Distance(target, ball.transform.position), 0f, 0.1f);
		// The flight must last about a second (0.95 to 1.1 s) and peak between 2 and 3 m.
		Assert.InRange(Time.time - start, 0.95f, 1.1f);
		Assert.InRange(top, 2f, 3f);
	}

	/// Thrown to a target standing deeper than the cow, the ball flies for its time all the same.
	[Fact]
	public void TheBallFliesForItsTimeToATargetDeeperThanTheCow()
	{
		Player player = Near(AnimalType.Cow);
		BallThrower ball = T("Ball").GetComponent<BallThrower>();
		// Local z 3 puts the target deeper than the cow; the flight time must still stay at about
		// one second.
		T("MonkeyBallTarget").localPosition = new Vector3(0f, 1f, 3f);
		for (int i = 0; i < 3600 && !ball.IsRunning(); i++) player.Frame();
		float start = Time.time;
		Vector3 target = T("MonkeyBallTarget").position;
		for (int i = 0; i < 3600 && ball.IsRunning(); i++) player.Frame();
		Assert.InRange(Vector3.Distance(target, ball.transform.position), 0f, 0.1f);
		Assert.InRange(Time.time - start, 0.95f, 1.1f);
	}

	[Fact]
	public void TheBabyCatSwingsWhileTheBabyHippoSlidesThenTheySeesaw()
	{
		Player player = Near(AnimalType.Cow);
		// At 2.5 s the cat rides the swing point and the hippo the slide path point.
		player.Wait(2.5f);
		Assert.Equal("SwingCatPoint", T("CatModel").parent.name);
		Assert.Equal("Swinging", A("Swing").CurrentStateName());
		Assert.Equal("SlidePathPoint", T("HippoModel").parent.name);
		// At 11 s both are back under their own roots, the hippo has laughed twice and the swing
		// sound has stopped once.
		player.Wait(8.5f);
		Assert.Equal(2, Count("sound: play hippoLaughing hippoLaughing"));
		Assert.Equal("BabyCat", T("CatModel").parent.name);
		Assert.Equal("BabyHippo", T("HippoModel").parent.name);
		Assert.Equal(1, Count("sound: stop swing swing"));

		// At 15 s both sit on the seesaw. Eleven seconds later four seesaw cycles and one CatOff
		// have played, and a second WalkingToSwingRoot shows the cat heading back to the swing.
		player.Wait(4f);
		Assert.Equal("SeesawCatPoint", T("CatModel").parent.name);
		Assert.Equal("SeesawHippoPoint", T("HippoModel").parent.name);
		player.Wait(11f);
		Assert.Equal(4, Count("anim: Seesaw Seesawing"));
		Assert.Equal(1, Count("anim: Seesaw CatOff"));
		Assert.Equal("BabyCat", T("CatModel").parent.name);
		Assert.Equal(2, Count("anim: BabyCat WalkingToSwingRoot"));
	}

	[Fact]
	public void TheSwingAndTheSeesawStartedAgainAfterAnInterruptEndOnce()
	{
		Player player = Near(AnimalType.Cow);
		// The cat and the hippo share one machine on HippoCat, with swing and seesaw as its
		// states. Both handlers are attached before any interrupt, so every finish counts.
		AnimalStateMachine machine = Player.Find("HippoCat").GetComponent<AnimalStateMachine>();
		AnimalState swing = Player.Find("HippoCat").GetComponent<CatSwingHippoSlideState>();
		AnimalState seesaw = Player.Find("HippoCat").GetComponent<CatHippoDoubleSwingState>();
		int swingEnds = 0, seesawEnds = 0;
		swing.OnStateFinish += s => swingEnds++;
		seesaw.OnStateFinish += s => seesawEnds++;
		player.Wait(2.5f);
		machine.InterruptStateMachine();
		machine.StartAtRandomState();
		// The swing, interrupted at 2.5 s and restarted, must finish exactly once before the
		// seesaw becomes current (at most 1800 frames).
		for (int i = 0; i < 30 * 60 && SceneKit.Get<AnimalState>(machine, "currentState") != seesaw; i++) player.Frame();
		Assert.Equal(1, swingEnds);

		player.Wait(2f);
		// The seesaw is interrupted two seconds in. The restart runs the swing again (its second
		// finish), then the seesaw, which finishes once, and the machine is back on the swing.
		machine.InterruptStateMachine();
		machine.StartAtRandomState();
		for (int i = 0; i < 60 * 60 && seesawEnds == 0; i++) player.Frame();
		player.Wait(1f);
		Assert.Equal(2, swingEnds);
		Assert.Equal(1, seesawEnds);
		Assert.Same(swing, SceneKit.Get<AnimalState>(machine, "currentState"));
	}

	[Fact]
	public void PausingTheCowForACinematicPausesBothMachines()
	{
		Player player = Near(AnimalType.Cow);
		player.Wait(3f);
		AnimalStateMachine cow = AnimalMapScenes.GetAnimalFromType(AnimalType.Cow).animalStateMachine;
		// Pausing the cow's machine must freeze both groups: all ten listed animators, the monkey,
		// cat and hippo ones included, must be at speed 0.
		cow.PauseAnimations();
		// The baseline counts animation lines but leaves out the panda's; five paused seconds must
		// add none.
		int lines = Engine.Lines.Count(l => l.Contains("anim:") && !l.Contains("Panda"));
		foreach (string name in new[] { "Cow", "CowModel", "BabyMonkey", "MonkeyModel", "BabyCat", "CatModel", "BabyHippo", "HippoModel", "Swing", "Slide" })
			Assert.Equal(0f, A(name).speed);
		player.Wait(5f);
		Assert.Equal(lines, Engine.Lines.Count(l => l.Contains("anim:") && !l.Contains("Panda")));

		// After PlayAnimations the routines carry on from where they stopped: within 10 s the
		// seesaw's CatUp and the cow's first throw each appear once.
		cow.PlayAnimations();
		Assert.Equal(1f, A("Swing").speed);
		player.Wait(10f);
		Assert.Equal(1, Count("anim: Seesaw CatUp"));
		Assert.Equal(1, Count("anim: CowModel Throwing"));
	}
}
