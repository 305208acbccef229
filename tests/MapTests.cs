/*
 * Each test starts a fresh map, places the panda or adds objects, and then steers by holding a
 * touch on a ground point projected through Camera.main. Results come from PandaStateMachine's
 * current state, scooter speed and velocity from PandaPhysicManager, Animator states, and printed
 * sound and animation lines counted by Count. The tests ride fixed lanes by x coordinate: 0 for
 * the rock, -20 for the tree, 20 for the ramp, -10 for the berry bush and 45 for the water.
 * Because the camera moves with the panda, a held screen point drifts over the ground, and Aim
 * corrects this frame by frame.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The map, built by the host's "map" builder and driven by its input commands.
public class MapTests
{
	static Player Map()
	{
		Player player = new Player();
		player.Start("map");
		player.Wait(0.5f);
		return player;
	}

	/// <summary>
	/// Panda, Speed and State are looked up on each read, so they follow the objects of whichever
	/// map was started last.
	/// </summary>
	static Transform Panda { get { return Player.Find("Panda").transform; } }

	static float Speed { get { return PandaPhysicManager.pandaPhysicManager.GetScooterSpeed(); } }

	static PandaState State { get { return PandaStateMachine.pandaStateMachine.currentState; } }

	/// Puts the panda at a place on the ground, facing +z.
	static void Place(float x, float z)
	{
		// A y of 0.5 is the riding height the first test expects the panda to keep.
		Panda.position = new Vector3(x, 0.5f, z);
		Panda.rotation = Quaternion.identity;
		// Clearing the velocity stops the body carrying speed from before the move to the new
		// place.
		Panda.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	/// Holds a touch on the ground at a world point (seen from where the camera is now).
	static void Hold(Player player, float x, float z)
	{
		// The point is projected once, so the finger stays on that screen spot even after the
		// camera moves.
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
		player.Press(new Vector2(p.x, p.y));
	}

	/// Keeps the finger on a world point as the camera moves (a frame), pressing first when not held.
	internal static void Aim(Player player, float x, float z)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
		// Input.GetMouseButton(0) tells whether a touch is already held, so the first call presses
		// and later ones move.
		if (Input.GetMouseButton(0)) player.Move(new Vector2(p.x, p.y)); else player.Press(new Vector2(p.x, p.y));
	}

	static int Count(string line)
	{
		// Matching by suffix ignores whatever each line starts with.
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	[Fact]
	public void HoldingATouchOnTheGroundRidesTowardItAndReleasingBrakesToIdle()
	{
		Player player = Map();
		// The target lies ahead of the panda and to its right. After 2 s the panda must be driving
		// at 5 to 10, past z 5 and x 1, and turned right.
		Hold(player, 6f, 12f);
		player.Wait(2f);

		Assert.IsType<DrivingState>(State);
		Assert.InRange(Speed, 5f, 10f);
		Assert.True(Panda.position.z > 5f && Panda.position.x > 1f);
		Assert.True(Panda.forward.x > 0.2f);
		// Precision 1 checks that the height stays 0.5 to one decimal while riding.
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
		// The point lies about 0.7 from the panda at the origin. The panda must gain no speed and
		// stay exactly at (0, 0.5, 0).
		Hold(player, 0.5f, 0.5f);
		player.Wait(1f);

		Assert.True(Speed < 0.1f);
		Assert.Equal(Vector3.up * 0.5f, Panda.position);
	}

	/// Rides from a place on the ground toward a point ahead (a lane of the map) for some seconds.
	static void Ride(Player player, float x, float z, float toZ, float seconds)
	{
		Place(x, z);
		// A frame runs between placing and projecting, so Hold uses the camera as it stands after
		// that frame.
		player.Frame();
		Hold(player, x, toZ);
		player.Wait(seconds);
	}

	[Fact]
	public void RidingIntoWaterChangesTheRidingSoundAndAHardTurnAtSpeedSkids()
	{
		Player player = Map();
		Ride(player, 45f, -5f, 20f, 2f);
		Assert.Equal(GroundTypeEnum.Water, ScooterGroundReader.groundRayHitData.groundType);
		// A count of exactly 1 means the water sounds start once, not again on every frame in
		// water.
		Assert.Equal(1, Count("play enterWater enterWater"));
		Assert.Equal(1, Count("play riding_water riding_water loop"));
		Assert.True(Count("stop riding_grass riding_grass") >= 1);
		player.Release();

		Ride(player, -60f, 0f, 30f, 2.5f);
		// The new target is 12 units behind the panda and to its side, a hard turn at speed, which
		// must brake and leave a grass skidmark.
		Hold(player, -54f, Panda.position.z - 12f);
		player.Wait(1.5f);
		Assert.Contains(Engine.Lines, l => l.Contains("play bike_brake"));
		Assert.Contains(Engine.Objects, o => o.name == "SkidmarkGrass" && o.GetComponent<Skidmark>() != null);
	}

	/// Rides from z 0 along a lane toward +z until the panda comes into a state (a hit), then a moment more.
	static void RideInto<T>(Player player, float x) where T : PandaState
	{
		Ride(player, x, 0f, 30f, 1f);
		// Up to 120 frames run until the state is T. The Assert after the extra 0.1 s fails if T
		// was never reached or was already left.
		for (int i = 0; i < 120 && !(State is T); i++) player.Frame();
		player.Wait(0.1f);
		Assert.IsType<T>(State);
	}

	[Fact]
	public void RidingStraightIntoTheRockBouncesBackAndIntoTheTreeDropsItsItem()
	{
		Player player = Map();
		RideInto<SmashingObstacleState>(player, 0f);
		Assert.Equal(1, Count("play hit_stone hit_stone"));
		// Layer 2 of the PandaModel Animator holds the bump state, and the scooter must be moving
		// back faster than 3 units per second.
		Assert.Equal("bump", Player.Find("PandaModel").GetComponent<Animator>().CurrentStateName(2));
		Assert.True(PandaPhysicManager.pandaPhysicManager.GetScooterVelocity().z < -3f);
		Assert.NotEqual(Quaternion.identity, Player.Find("Rock").transform.rotation);
		player.Wait(1f);
		Assert.IsType<DrivingState>(State);
		player.Release();

		RideInto<HitTreeState>(player, -20f);
		Assert.Equal(1, Count("play hit_tree hit_tree"));
		// Single requires exactly one dropped apple clone, lifted above y 2.
		GameObject apple = Engine.Objects.Single(o => o.name == "Apple(Clone)");
		Assert.True(apple.activeSelf && apple.transform.position.y > 2f);
		// The tree hit must end by itself within 120 frames and give way to driving.
		for (int i = 0; i < 120 && State is HitTreeState; i++) player.Frame();
		Assert.IsType<DrivingState>(State);
	}

	[Fact]
	public void TooSlowIntoTheRockStopsWithoutBouncing()
	{
		Player player = Map();
		// Starting at z 13.7 with one second of riding, the panda must stop between z 13.9 and
		// 14.01, with neither the bouncing state nor the stone sound.
		Ride(player, 0f, 13.7f, 30f, 1f);
		Assert.IsNotType<SmashingObstacleState>(State);
		Assert.Equal(0, Count("play hit_stone hit_stone"));
		Assert.InRange(Panda.position.z, 13.9f, 14.01f);
	}

	[Fact]
	public void TheRampGivesAJumpWithATrickAndALanding()
	{
		Player player = Map();
		Ride(player, 20f, 0f, 40f, 1.2f);
		float top = 0f;
		// The loop runs until the panda drives again after one landing sound, at most 150 frames,
		// and keeps the highest y in top.
		for (int i = 0; i < 150 && !(State is DrivingState && Count("play landing landing") == 1); i++)
		{
			player.Frame();
			top = Mathf.Max(top, Panda.position.y);
		}
		Assert.Equal(1, Count("play jump jump"));
		// pandaTrick0 is matched with Contains, so the count sees the line whatever follows that
		// name.
		Assert.Equal(1, Engine.Lines.Count(l => l.Contains("play pandaTrick0")));
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: PandaModel prepare_jump"));
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: PandaModel jump") || l.Contains("anim: PandaModel trick_"));
		Assert.IsType<DrivingState>(State);
		Assert.True(top > 2f);
		Assert.True(Panda.position.z > 20f);
		// The ground jump particle is still playing once the landing is done.
		Assert.True(ZenleTixPostman.zenleTixPostman.groundJumpParticle.isPlaying);
	}

	[Fact]
	public void TheRampIsLeftAfter07SecondsWhenItsTopIsNotReached()
	{
		Player player = Map();
		// With RampTop inactive, the top of the ramp cannot be reached.
		Player.Find("RampTop").SetActive(false);
		Ride(player, 20f, 0f, 40f, 0.5f);
		for (int i = 0; i < 3600 && !(State is EngagingRampState); i++) player.Frame();
		// The state still holds 0.65 s after the panda enters the ramp. A further 0.1 s, 0.75 s in
		// total, takes it past 0.7 s and back to driving, with no trick.
		player.Wait(0.65f);
		Assert.IsType<EngagingRampState>(State);
		player.Wait(0.1f);
		Assert.IsType<DrivingState>(State);
		Assert.DoesNotContain(Engine.Lines, l => l.Contains("pandaTrick"));
	}

	[Fact]
	public void TheRampLeftByHittingItsSideEndsTheRideOverTheRampOnce()
	{
		Player player = Map();
		// A fixed screen point, not a ground point, steers the panda into the ramp's side.
		player.Press(new Vector2(1020f, 384f));
		for (int i = 0; i < 600 && !(State is EngagingRampState); i++) player.Frame();
		Assert.IsType<EngagingRampState>(State);
		player.Wait(0.5f);
		Assert.IsType<DrivingState>(State);
		player.Wait(1f);
		// After the ramp is left by its side, jump_end plays exactly once.
		Assert.Equal(1, Count("anim: PandaModel jump_end"));
	}

	[Fact]
	public void TheHandlebarTurnsAsFastToTheLeftAsToTheRight()
	{
		float[] angles = new float[2];
		for (int side = 0; side < 2; side++)
		{
			Player player = Map();
			// Each side gets a fresh map, and the targets at x -6 and 6 mirror each other about
			// the panda's lane.
			Hold(player, side == 0 ? -6f : 6f, 12f);
			player.Wait(0.5f);
			angles[side] = Panda.GetComponent<ScooterHandlebarControl>().GetCurrentAngle();
		}
		Assert.True(angles[0] < 0f && angles[1] > 0f);
		// For -15.2 and 15.2 the check passes: the angles must match in size to two decimals and
		// differ in sign.
		Assert.Equal(angles[1], -angles[0], 2);
	}

	[Fact]
	public void TheShadowSegmentsFollowTheRidingPandaAtTheirSpacing()
	{
		Player player = Map();
		ShadowManager shadow = new GameObject("PandaTrailShadow").AddComponent<ShadowManager>();
		shadow.head = Panda;
		shadow.pandaInside = new GameObject("PandaInside").transform;
		shadow.pandaInside.parent = Panda;
		shadow.segments = new Transform[] { new GameObject("Segment0").transform, new GameObject("Segment1").transform };
		// Segments should sit 2 apart. Each of 30 frames checks the head-to-first and
		// first-to-second distances against 1.8 to 2.3, with the head flattened to y 0.
		shadow.segmentSpacing = 2f;
		shadow.speed = 100f;
		shadow.fadeSpeed = 10f;
		Ride(player, 10f, 0f, 40f, 1.5f);
		for (int i = 0; i < 30; i++)
		{
			player.Frame();
			Vector3 head = new Vector3(Panda.position.x, 0f, Panda.position.z);
			Assert.InRange((head - shadow.segments[0].position).magnitude, 1.8f, 2.3f);
			Assert.InRange((shadow.segments[0].position - shadow.segments[1].position).magnitude, 1.8f, 2.3f);
		}
	}

	[Fact]
	public void PassingAnAnimalThePandaLooksAndRingsAndRidingThroughTheBerryBushDropsBerries()
	{
		Player player = Map();
		GameObject dog = new GameObject("Dog");
		dog.transform.position = new Vector3(-36f, 0f, 15f);
		dog.AddComponent<AnimalStateMachine>();
		GameObject zone = new GameObject("DogWatchZone");
		zone.transform.position = dog.transform.position;
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		zone.layer = 2;
		SceneKit.Sphere(zone, 6f, true);
		SceneKit.Add<AnimalWatchInteraction>(zone, "animal", dog.AddComponent<Dog>());
		// Lane x -40 passes 4 from the dog at x -36, closer than the 6 passed to SceneKit.Sphere
		// for the zone.
		Ride(player, -40f, 0f, 40f, 2f);
		Assert.Equal(1, Count("play ringing ringing"));
		// Animator layer 3 holds the look state, which returns to no_look within 1.5 s.
		Assert.Equal("look", Player.Find("PandaModel").GetComponent<Animator>().CurrentStateName(3));
		player.Wait(1.5f);
		Assert.Equal("no_look", Player.Find("PandaModel").GetComponent<Animator>().CurrentStateName(3));
		player.Release();

		Rigidbody berry = Player.Find("Berry0").GetComponent<Rigidbody>();
		// The berry stays kinematic until the bush is ridden through; then it falls below y 1.
		Assert.True(berry.isKinematic);
		Ride(player, -10f, 0f, 30f, 2.5f);
		Assert.Equal(1, Count("play riding_in_bush riding_in_bush"));
		Assert.False(berry.isKinematic);
		Assert.True(berry.transform.position.y < 1f);
	}

	[Fact]
	public void OffTheGroundTooLongUnblocksTheStoppedPandaAndResetsTheMovingOne()
	{
		Player player = Map();
		Panda.position = new Vector3(0f, 2f, 15f);
		player.Wait(3.5f);
		// After 3.5 s the panda still has not moved along z; within another second it has passed
		// 15.5.
		Assert.Equal(15f, Panda.position.z, 2);
		player.Wait(1f);
		Assert.True(Panda.position.z > 15.5f);

		// Put at height 200, the panda must be back within 1 of ResetPoint within 4.1 s.
		Panda.position = new Vector3(60f, 200f, 60f);
		player.Wait(4.1f);
		Assert.InRange((Player.Find("ResetPoint").transform.position - Panda.position).magnitude, 0f, 1f);
	}

	[Fact]
	public void StoppingAtTheEntranceAfterLeavingThePostOfficeAreaLoadsThePostOffice()
	{
		Player player = Map();
		// A short ride toward the entrance from z -9, before the panda ever leaves the post office
		// area, must end idle without loading the post office.
		Ride(player, 0f, -9f, -20f, 0.5f);
		player.Release();
		player.Wait(2f);
		Assert.IsType<IdleState>(State);
		Assert.Equal("map", Engine.LoadedLevelName);

		Ride(player, 10f, 0f, 30f, 1.5f);
		// Riding 1.5 s along x 10 sets the static flag IdleState.hasExitPostofficeArea.
		Assert.True(IdleState.hasExitPostofficeArea);
		// Aim re-projects (0, -10) on every pass so the finger stays on the entrance as the camera
		// moves. The loop ends once z is -5 or less, or after 3600 passes.
		for (int i = 0; i < 3600 && Panda.position.z > -5f; i++) Aim(player, 0f, -10f);
		player.Release();
		player.Wait(3f);
		Assert.Equal("postoffice", Engine.LoadedLevelName);
	}

	[Fact]
	public void TheCameraFollowsThePandaAndLeansTowardTheTouch()
	{
		Player player = Map();
		Transform camera = Camera.main.transform;
		Vector3 offset = camera.position - Panda.position;
		Assert.Equal(20f, Camera.main.fieldOfView);
		Ride(player, 0f, 0f, 10f, 1f);
		// The target is level with the panda and 30 to its side, so the camera's local x must lean
		// past 1.
		Hold(player, 30f, Panda.position.z);
		player.Wait(1f);
		Assert.True(camera.localPosition.x > 1f);
		player.Release();
		player.Wait(4f);
		Assert.True(Panda.position.magnitude > 5f);
		// 4 s after release, the panda is more than 5 from the origin and the camera is back
		// within 0.05 of the stored offset: following holds, leaning does not.
		Assert.InRange((offset - (camera.position - Panda.position)).magnitude, 0f, 0.05f);
	}

	[Fact]
	public void SwitchedToFreeNavigationTheDragMovesTheCameraUntilItFollowsThePandaAgain()
	{
		Player player = Map();
		Transform camera = Camera.main.transform;
		player.Run("event CameraModeSwitcher SwitchToFreeNavigationMode");
		// In free navigation the camera has no parent.
		Assert.Null(camera.parent);
		Vector3 before = camera.position;
		player.Press(new Vector2(512f, 600f));
		player.Wait(0.2f);
		player.Move(new Vector2(612f, 500f));
		player.Wait(0.5f);
		// FreeNavigator's rule: the finger's move × the frame's time × speed, along the camera's right and forward
		Vector3 drag = camera.TransformDirection(new Vector3(100f, 0f, -100f) * Player.FrameTime * 2f);
		Assert.InRange((camera.position - before - drag).magnitude, 0f, 0.01f);
		// The same touch also moves the panda past z 2.
		Assert.True(Panda.position.z > 2f);

		player.Run("event CameraModeSwitcher FreezeCamera");
		before = camera.position;
		player.Move(new Vector2(512f, 600f));
		player.Wait(1f);
		// A frozen camera ignores the finger's moves.
		Assert.Equal(before, camera.position);

		player.Release();
		player.Run("event CameraModeSwitcher SwitchToFollowPandaMode");
		player.Wait(3f);
		Transform follower = Player.Find("PandaFollower").transform;
		Assert.Same(follower, camera.parent);
		// Within 3 s of switching back, the camera is again a child of PandaFollower and sits at
		// its CameraPosition.
		Assert.InRange((camera.position - follower.Find("CameraPosition").position).magnitude, 0f, 0.05f);
	}

	[Fact]
	public void TheHudShowsWhoHasMailSelectsAHeadAndGoesToThePostOffice()
	{
		Player player = Map();
		Postcard card = new GameObject("Card").AddComponent<Postcard>();
		card.addressee = AnimalType.Dog;
		Bag.bag.AddDeliverable(card);
		// UpdateHeadPanelUI is called directly after the bag changes, and a frame runs before the
		// heads are read.
		InGameUIMap.inGameUIMap.UpdateHeadPanelUI();
		player.Frame();
		Assert.True(Player.Find("DogHead").activeSelf);
		Assert.False(Player.Find("CatHead").activeSelf);

		ButtonBase touched = null;
		// The handler keeps the last touched button so its animal can be read below.
		InGameUIMap.inGameUIMap.OnButtonTouched += b => touched = b;
		player.Run("tap DogHead");
		Assert.True(Player.Find("DogHead").GetComponent<AnimalHeadButton>().selected);
		Assert.Equal(AnimalType.Dog, ((AnimalHeadButton)touched).GetAnimalType());

		InGameUIMap.inGameUIMap.ShowBackPostOfficeHint();
		player.Frame();
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: ToPostOffice Hint"));
		// After ListenToBackButton, Escape acts as the ToPostOffice button and loads the post
		// office.
		InGameUIMap.inGameUIMap.ListenToBackButton(UIButtonType.ToPostOffice);
		player.Run("key Escape");
		player.Wait(0.5f);
		Assert.Equal("postoffice", Engine.LoadedLevelName);
	}
}
