/*
 * Tests for the map's surroundings: sound regions, the river, birds, windmill, bell, leaves,
 * ducks, the floating box, the flower field and the map duck. Each test builds the "map" scene and
 * moves the panda by setting its position directly between waits. It then checks the state of
 * named objects and counts log lines that end with given text.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The map's surroundings, built by the host's "map" builder; the panda rides from place to place.
public class SurroundingsTests
{
	static Player Map()
	{
		Player player = new Player();
		player.Start("map");
		player.Wait(0.5f);
		return player;
	}

	/// The panda comes to a place and stays there some seconds.
	static void RideTo(Player player, float x, float z, float seconds = 0.5f)
	{
		// The panda is placed here instead of ridden here, so any region trigger only sees its
		// arrival. The height of 0.5 is fixed.
		Player.Find("Panda").transform.position = new Vector3(x, 0.5f, z);
		player.Wait(seconds);
	}

	static T Get<T>(string name) where T : Component
	{
		return Player.Find(name).GetComponent<T>();
	}

	static int Count(string line)
	{
		// Counts every line with the given ending, so a sound started twice counts as 2.
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	[Fact]
	public void AMusicRegionCrossfadesTheMusicAndTheForestPlaysBirds()
	{
		Player player = Map();
		Assert.Equal(1, Count("sound: play Music Village loop"));
		// After 1 s in the forest region the music is still the Village clip, fading at a partial
		// volume. The Forest clip starts only after 1.5 s more, and going back to the origin
		// starts Village a second time.
		RideTo(player, -70f, 40f, 1f);
		Assert.Equal(1, Count("sound: play birds birds"));
		Assert.InRange(Get<AudioSource>("Music").volume, 0.01f, 0.99f);
		Assert.Equal("Village", Get<AudioSource>("Music").clip.name);
		player.Wait(1.5f);
		Assert.Equal(1, Count("sound: play Music Forest loop"));
		RideTo(player, 0f, 0f, 3f);
		Assert.Equal(2, Count("sound: play Music Village loop"));
		Assert.False(Get<AudioSource>("birds").isPlaying);
	}

	[Fact]
	public void TheRiverSoundsLouderTheNearerThePanda()
	{
		Player player = Map();
		// At z -45 only RiverLoop1 plays. Moving 7 m nearer, to z -52, raises its volume and
		// starts RiverLoop2, and the origin stops both.
		RideTo(player, 0f, -45f);
		Assert.True(Get<AudioSource>("RiverLoop1").isPlaying);
		float far = Get<AudioSource>("RiverLoop1").volume;
		RideTo(player, 0f, -52f, 1.5f);
		Assert.True(Get<AudioSource>("RiverLoop2").isPlaying);
		Assert.True(Get<AudioSource>("RiverLoop1").volume > far);
		RideTo(player, 0f, 0f);
		Assert.False(Get<AudioSource>("RiverLoop1").isPlaying || Get<AudioSource>("RiverLoop2").isPlaying);
	}

	[Fact]
	public void TheBirdsHopFlyOffWhenThePandaComesAndLandWhenItLeaves()
	{
		Player player = Map();
		Vector3 start = Player.Find("Bird1Model").transform.position;
		// At z -65 the bird has hopped but stays on the ground. When the panda comes to z -45 it
		// flies above 5 m, and 12 s after the panda leaves it has landed.
		RideTo(player, -70f, -65f, 3f);
		Assert.NotEqual(start, Player.Find("Bird1Model").transform.position);
		Assert.Equal(0f, Player.Find("Bird1Model").transform.position.y, 3);
		RideTo(player, -70f, -45f, 1.5f);
		Assert.Equal("fly", Get<Animator>("Bird1Model").CurrentStateName());
		Assert.True(Player.Find("Bird1Model").transform.position.y > 5f);
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: play birdFly birdFly"));
		RideTo(player, -70f, -65f, 12f);
		Assert.Equal(0f, Player.Find("Bird1Model").transform.position.y, 3);
		Assert.NotEqual("fly", Get<Animator>("Bird1Model").CurrentStateName());
	}

	[Fact]
	public void ABirdFlyingBackTurnsToFaceItsPlace()
	{
		Player player = Map();
		RideTo(player, -70f, -65f, 1f);
		RideTo(player, -70f, -45f, 1.5f);
		RideTo(player, -70f, -65f);
		Transform bird = Player.Find("Bird1Model").transform;
		// Polls frame by frame for up to 1200 frames, which is 20 s at 60 fps, until the bird is
		// between 0.05 and 1 m high. That height band is where it is landing.
		for (int i = 0; i < 1200 && !(bird.position.y > 0.05f && bird.position.y < 1f); i++) player.Wait(1f / 60f);
		Assert.InRange(bird.position.y, 0.05f, 1f);
		// it flew back from the end of its path, right above the group, to its place 1 m west of it
		Assert.InRange(Vector3.Angle(new Vector3(bird.forward.x, 0f, bird.forward.z), Vector3.left), 0f, 5f);
	}

	[Fact]
	public void TheWindmillTurnsNearThePandaAndTheBellRingsAfterTwoPasses()
	{
		Player player = Map();
		Quaternion rest = Player.Find("WindmillFan").transform.rotation;
		// The fan turns and its sound plays only while the panda is near (200, -80). On the first
		// stay of 3 s at the bell the count stays at 0, and after coming back it reaches 2 within
		// 2 s with the bell tilted.
		RideTo(player, 200f, -80f, 1f);
		Assert.NotEqual(rest, Player.Find("WindmillFan").transform.rotation);
		Assert.True(Get<AudioSource>("WindmillSound").isPlaying);
		RideTo(player, 200f, 0f);
		Assert.False(Get<AudioSource>("WindmillSound").isPlaying);
		RideTo(player, 300f, -90f, 3f);
		RideTo(player, 300f, 0f);
		Assert.Equal(0, Count("sound: play BellSound BellSound"));
		RideTo(player, 300f, -90f, 1.5f);
		Assert.NotEqual(0f, Player.Find("Bell").transform.localEulerAngles.x, 1);
		player.Wait(2f);
		Assert.Equal(2, Count("sound: play BellSound BellSound"));
		RideTo(player, 400f, -100f);
		// Leaves fall at x 400 and stop at x 430, with z the same in both places.
		Assert.True(Get<ParticleSystem>("FallingLeaves").enableEmission);
		RideTo(player, 430f, -100f);
		Assert.False(Get<ParticleSystem>("FallingLeaves").enableEmission);
	}

	[Fact]
	public void TheNearSoundSetsLoadAndTheFarOnesUnload()
	{
		Player player = Map();
		// A set's clips are loaded only near it. The bird set is filled at (-70, -60) and emptied
		// again at (300, -80), where the bell set loads.
		Assert.Null(Get<AudioSource>("birdFly").clip);
		RideTo(player, -70f, -60f);
		Assert.Equal("birdFly", Get<AudioSource>("birdFly").clip.name);
		Assert.Null(Get<AudioSource>("BellSound").clip);
		RideTo(player, 300f, -80f);
		Assert.Null(Get<AudioSource>("birdFly").clip);
		Assert.Equal("BellSound", Get<AudioSource>("BellSound").clip.name);
	}

	[Fact]
	public void TheDuckFlockFleesIntoThePondAndComesBack()
	{
		Player player = Map();
		// Standing at z -70 leaves the ducks walking. A 0.2 s visit to z -97 sends all three into
		// the pond south of z -111, and after 30 s Duck1 walks on land again.
		RideTo(player, -70f, -70f, 3f);
		Assert.IsType<DuckStateWalking>(Get<DuckStateMachine>("Duck1").currentState);
		Assert.True(Player.Find("Duck1").transform.position.z > -111f);
		RideTo(player, -70f, -97f, 0.2f);
		RideTo(player, -70f, -70f, 8f);
		foreach (string duck in new[] { "Duck1", "Duck2", "Duck3" })
		{
			Assert.IsType<DuckStateSwim>(Get<DuckStateMachine>(duck).currentState);
			Assert.True(Player.Find(duck).transform.position.z < -111f);
		}
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: play duckVoiceRun duckVoiceRun"));
		Assert.Equal("swim", Get<Animator>("Duck1Model").CurrentStateName());
		player.Wait(30f);
		Assert.IsType<DuckStateWalking>(Get<DuckStateMachine>("Duck1").currentState);
		Assert.True(Player.Find("Duck1").transform.position.z > -111f);
	}

	[Fact]
	public void ABoxPushedIntoTheRiverFloatsToTheNearestEnd()
	{
		Player player = Map();
		RideTo(player, 20f, -42f, 1f);
		Assert.False(Get<Rigidbody>("Box").isKinematic);
		// A yaw of 180° turns the panda south, toward the river aim point at z -62. The aim is
		// then held for 180 calls before release.
		Player.Find("Panda").transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		for (int i = 0; i < 180; i++) MapTests.Aim(player, 20f, -62f);
		player.Release();
		// Once pushed in, the box moves by NavMeshAgent with its collider off, and it ends within
		// 0.5 m of the east end on x. Its model ends within 1 m.
		Assert.True(Get<NavMeshAgent>("Box").enabled);
		Assert.False(Get<Collider>("Box").enabled);
		player.Wait(12f);
		Vector3 end = Player.Find("RiverEndEast").transform.position;
		Assert.InRange(Player.Find("Box").transform.position.x, end.x - 0.5f, end.x + 0.5f);
		Assert.InRange(Player.Find("BoxModel").transform.position.x, end.x - 1f, end.x + 1f);
	}

	[Fact]
	public void RidingThroughTheFlowerFieldStartsItsSparksSoundAndCameraUntilLeavingIt()
	{
		Player player = Map();
		RideTo(player, 100f, -125f);
		// Pressing on the screen point of (100, 0, -60) rides the panda north from z -125. After
		// 3.5 s it is inside the field, between z -108 and -92, and beyond z -88 it has left.
		Vector3 ahead = Camera.main.WorldToScreenPoint(new Vector3(100f, 0f, -60f));
		player.Press(new Vector2(ahead.x, ahead.y));
		player.Wait(3.5f);
		Assert.InRange(Player.Find("Panda").transform.position.z, -108f, -92f);
		Assert.True(Get<ParticleSystem>("BikeGroundParticlePoint/FieldSparks(Clone)").isPlaying);
		Assert.True(Get<ParticleSystem>("FieldShadow").isPlaying);
		Assert.Equal(Camera.main.transform, Player.Find("FieldCamera").transform.parent);
		Assert.True(Get<Camera>("FieldCamera").enabled);
		Assert.True(Get<AudioSource>("riding_in_field").isPlaying);
		player.Wait(3f);
		player.Release();
		Assert.True(Player.Find("Panda").transform.position.z > -88f);
		Assert.False(Get<Camera>("FieldCamera").enabled);
		// After the ride, the sparks clone is looked up under FlowerField, not under the bike's
		// ground point.
		Assert.False(Get<ParticleSystem>("FlowerField/FieldSparks(Clone)").isPlaying);
		Assert.False(Get<AudioSource>("riding_in_field").isPlaying);
	}

	[Fact]
	public void AMapDuckEscapesFromThePandaIntoThePond()
	{
		Player player = Map();
		RideTo(player, 500f, -80f, 1f);
		Assert.Equal(MapDuck.MapDuckStates.OnGround, Get<MapDuck>("MapDuck").state);
		RideTo(player, 500f, -96f);
		// Coming 16 m nearer, to z -96, turns the duck from OnGround to Escaping, and within 5 s
		// it swims south of z -113.
		Assert.Equal(MapDuck.MapDuckStates.Escaping, Get<MapDuck>("MapDuck").state);
		player.Wait(5f);
		Assert.Equal(MapDuck.MapDuckStates.Swiming, Get<MapDuck>("MapDuck").state);
		Assert.True(Player.Find("MapDuckBody").transform.position.z < -113f);
	}

	/// The map duck sent to a point slows down within its stop distance of it and stops there.
	[Fact]
	public void AMapDuckSlowsDownNearThePointItMovesTo()
	{
		Player player = Map();
		Get<MapDuck>("MapDuck").enabled = false; // no new wander targets: one move
		DuckMove move = Get<DuckMove>("MapDuckBody");
		Vector3 target = move.GetPosition() + new Vector3(0f, 0f, 3f);
		move.Toggle(true);
		// The target is 3 m ahead on z, and the speed far from it is 2 m/s.
		move.MoveTo(target, 2f, 720f, 10f);
		float fastestNear = 0f;
		for (int i = 0; i < 300; i++)
		{
			player.Frame();
			Vector3 offset = target - move.GetPosition();
			offset.y = 0f;
			// Only speeds sampled within 0.5 m of the target, measured flat, are kept. The largest
			// of them must show the slowdown.
			if (offset.magnitude < 0.5f) fastestNear = Mathf.Max(fastestNear, SceneKit.Get<float>(move, "moveSpeed"));
		}
		Assert.InRange(fastestNear, 0.01f, 1.5f); // 2 m/s far off
		Assert.InRange(Vector3.Distance(new Vector3(target.x, 0f, target.z), new Vector3(move.GetPosition().x, 0f, move.GetPosition().z)), 0f, 0.1f);
	}
}
