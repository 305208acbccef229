/*
 * Plays the post office level through scripted taps, keys and waits, and checks how it is staged:
 * the panda's entrance and the hints, Toto's reactions, the camera's moves between the counter and
 * the stamp board, the choice of minigame and addressee, and leaving for the intro or the map.
 * Camera moves are checked twice, midway and after arrival, because a station starts only once the
 * camera is there and the manager refuses a second move while one runs. Most tests begin from
 * Arrived, six seconds after the level starts, when the panda is in and the counter can be tapped.
 */
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

/// The post office, built by the host's "postoffice" builder and driven by its input commands.
public class PostofficeTests
{
	/// The post office, once the panda has walked in and everyone idles (the story starts as the game flow starts it).
	static Player Arrived()
	{
		Player player = new Player();
		player.Start("postoffice");
		player.Wait(6f);
		return player;
	}

	static T Get<T>(string name) where T : Component
	{
		return Player.Find(name).GetComponent<T>();
	}

	static Vector3 CameraAt(string station)
	{
		return Player.Find(station).transform.position;
	}

	static int Count(string line)
	{
		// Counts engine log lines ending with the given text, for events that must happen an exact
		// number of times.
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	[Fact]
	public void TheCameraTravelsToTheNextStationWhichStartsOnArrival()
	{
		Player player = Arrived();
		player.Run("tap ParcelPile");
		player.Wait(0.5f);

		// Half a second in, the camera is between the counter and the stamp board, and the back
		// button is still hidden.
		Assert.InRange(Camera.main.transform.position.x, 1f, 5f);
		Assert.False(Player.Find("BackPOMainScene").activeSelf);
		player.Wait(0.6f);
		Assert.IsType<SceneStamp>(SceneStepManager.sceneStepManager.currentScene);
		Assert.Equal(CameraAt("StampBoardCamera"), Camera.main.transform.position);
		// Checked to three decimals: the stamp board view uses a field of view of 40.
		Assert.Equal(40f, Camera.main.fieldOfView, 3);
		Assert.True(Player.Find("BackPOMainScene").activeSelf);
		Assert.True(Get<Collider>("StampPig").enabled);
	}

	[Fact]
	public void SceneStepManagerRefusesASecondMoveWhileOneRuns()
	{
		Player player = Arrived();
		player.Run("tap ParcelPile");
		// This call is sent right after the tap, while the camera is still moving. After the wait
		// the level must have ended on the stamp board, which shows this move was dropped.
		SceneStepManager.sceneStepManager.GoToScene(SceneType.PostofficeScene, TransitionType.None);
		player.Wait(1.1f);

		Assert.IsType<SceneStamp>(SceneStepManager.sceneStepManager.currentScene);
		Assert.Equal(CameraAt("StampBoardCamera"), Camera.main.transform.position);
	}

	[Fact]
	public void ThePandaWalksInThroughTheDoorTotoWavesAndTheHintsWiggle()
	{
		Player player = new Player();
		player.Start("postoffice");
		// At 0.7 seconds the panda is still walking, the door stands open at 100 degrees and the
		// counter can't be tapped yet.
		player.Wait(0.7f);
		Assert.Equal(100f, Player.Find("DoorLeaf").transform.eulerAngles.y, 1);
		Assert.Equal("Walk", Get<Animator>("Panda").CurrentStateName());
		Assert.True(Player.Find("ToIntro").activeSelf && Player.Find("ToMap").activeSelf);
		Assert.False(Get<Collider>("ParcelPile").enabled);

		// Six seconds in all: the walk is over, the door is shut and the counter's colliders are
		// on.
		player.Wait(5.3f);
		Assert.Equal(new Vector3(-1f, 0.8f, -0.8f), Player.Find("Panda").transform.position);
		Assert.Equal(0f, Player.Find("DoorLeaf").transform.eulerAngles.y, 1);
		Assert.Equal(1, Count("anim: Toto Wave"));
		Assert.True(Get<Collider>("ParcelPile").enabled && Get<Collider>("PostcardRack").enabled);
		Assert.True(Get<Collider>("Toto").enabled && Get<Collider>("Panda").enabled);

		// The hints follow on their own. By 10.5 seconds the parcel pile has wiggled once with its
		// sound, and by 18.5 seconds the postcard rack has wiggled twice.
		player.Wait(4.5f);
		Assert.Equal(1, Count("anim: ParcelPile Hint"));
		Assert.Equal(1, Count("sound: oneshot BoxTile BoxTile"));
		player.Wait(8f);
		Assert.Equal(2, Count("anim: PostcardRack Hint"));
	}

	[Fact]
	public void TotoJumpsWhenTappedLooksAtTheCameraAndClimbsTheScaleWhenIdle()
	{
		Player player = Arrived();
		Transform head = Player.Find("TotoHead").transform;
		// Before anything is tapped, Toto's head must point at the camera to within 5 degrees.
		Assert.InRange(Vector3.Angle(head.forward, Camera.main.transform.position - head.position), 0f, 5f);

		player.Run("tap Toto");
		Assert.Equal("HappyJump", Get<Animator>("Toto").CurrentStateName());
		Assert.Contains(Engine.Lines, l => l.Contains("sound: play TotoTap"));
		player.Run("tap Scale");
		Assert.Equal("OnClick", Get<Animator>("Scale").CurrentStateName());

		Transform scaleTop = Player.Find("ScaleMasterPoint").transform;
		// Polls for up to 120 seconds of game time until Toto's animator reports onScale, so the
		// climb may come at any point while Toto is idle.
		for (int i = 0; i < 120 && !Get<Animator>("Toto").GetBool("onScale"); i++) player.Wait(1f);
		Assert.Equal(scaleTop, Player.Find("Toto").transform.parent);
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: Scale ClimbUpBenchscale"));
		Assert.False(Get<Collider>("Scale").enabled);
	}

	[Fact]
	public void TappingThePostcardRackPicksThePostcardGameAndGoesToTheStampBoard()
	{
		Player player = Arrived();
		player.Run("tap PostcardRack");
		player.Wait(1.1f);

		Assert.Equal(MinigameType.PostcardMinigame, MinigamesManager.minigamesManager.minigameSelected);
		Assert.IsType<SceneStamp>(SceneStepManager.sceneStepManager.currentScene);
		Assert.False(Player.Find("ToIntro").activeSelf || Player.Find("ToMap").activeSelf);
		Assert.False(Get<Collider>("ParcelPile").enabled || Get<Collider>("Panda").enabled);
	}

	[Fact]
	public void TappingAStampPopsItAndRecordsTheAddressee()
	{
		Player player = Arrived();
		player.Run("tap ParcelPile");
		player.Wait(1.1f);
		Texture stampTexture = Get<Renderer>("StampSheep").sharedMaterial.mainTexture;
		// A stamp on the board has a mip map bias of -1. Picking it restores 0 once the pop is
		// over.
		Assert.Equal(-1f, stampTexture.mipMapBias);

		player.Run("tap StampSheep");
		player.Wait(0.4f);
		// 0.4 seconds after the tap, the stamp is popped to between 1.2 and 1.31 times its size
		// and the other stamps can't be tapped. By 0.9 seconds it is back to 1.
		Assert.InRange(Player.Find("StampSheep").transform.localScale.x, 1.2f, 1.31f);
		Assert.False(Get<Collider>("StampCow").enabled);
		player.Wait(0.5f);

		Assert.Equal(AnimalType.Sheep, MinigamesManager.minigamesManager.animalSelected);
		Assert.Equal(1f, Player.Find("StampSheep").transform.localScale.x, 3);
		Assert.Equal(0f, stampTexture.mipMapBias);
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: oneshot SelectAnimal SelectAnimal"));
	}

	[Fact]
	public void AStampChosenOnTwoVisitsKeepsNoHandlerOfTheStampBoard()
	{
		Player player = Arrived();
		// Two full round trips: tap the rack, choose the bear, reach the postcard scene, then go
		// back with Escape.
		for (int visit = 0; visit < 2; visit++)
		{
			player.Run("tap PostcardRack");
			player.Wait(1.2f);
			player.Run("tap StampBear");
			player.Wait(2.5f);
			Assert.IsType<PostcardScene>(SceneStepManager.sceneStepManager.currentScene);
			player.Run("key Escape");
			player.Wait(1.5f);
		}

		// the stamp's animation event keeps no handler of the stamp board once it has moved on
		FieldInfo played = typeof(StampOnBoard).GetField("OnStampAnimationPlayed", BindingFlags.NonPublic | BindingFlags.Instance);
		// A field-like event is stored in a private field of the same name. That field is null
		// once every handler has been removed.
		Assert.Null(played.GetValue(Get<StampOnBoard>("StampBear")));
	}

	[Fact]
	public void TappingTheMailOnTheScaleLoadsTheIntro()
	{
		// the parcel made up to the stamp: the camera is back at the counter and the parcel's box lies on the scale
		Player player = ParcelTests.StampedParcel();
		Assert.NotNull(MinigamesManager.minigamesManager.deliverableOnScale);

		// Tapping the mail on the scale starts loading the intro at once, with no wait.
		player.Run("tap DeliverableOnScale");
		Assert.Equal(PostmanLoader.LevelType.Intro, PostmanLoader.levelTypeLoading);
		Assert.Contains(Engine.Lines, l => l.EndsWith("scene: intro"));
	}

	[Fact]
	public void TheBackButtonReturnsToTheCounterThenLeavesForTheIntro()
	{
		Player player = Arrived();
		Assert.False(Player.Find("BackPOMainScene").activeSelf || Player.Find("Next").activeSelf);
		player.Run("tap ParcelPile");
		player.Wait(1.1f);

		player.Run("key Escape");
		Assert.False(Player.Find("BackPOMainScene").activeSelf);
		// Going back resets the board panel's mip map bias to 0 straight away, before the camera
		// has moved.
		Assert.Equal(0f, Get<Renderer>("BoardPanel").sharedMaterial.mainTexture.mipMapBias);
		player.Wait(1.1f);
		Assert.IsType<global::PostofficeScene>(SceneStepManager.sceneStepManager.currentScene);
		Assert.Equal(CameraAt("PostofficeCamera"), Camera.main.transform.position);
		Assert.True(Player.Find("ToIntro").activeSelf);

		// From the counter, the same Escape key leaves the level.
		player.Run("key Escape");
		Assert.Equal(PostmanLoader.LevelType.Intro, PostmanLoader.levelTypeLoading);
		Assert.Contains(Engine.Lines, l => l.EndsWith("scene: intro"));
	}

	[Fact]
	public void ToMapLeavesForTheMap()
	{
		Player player = Arrived();
		player.Run("tap ToMap");

		Assert.Equal(PostmanLoader.LevelType.MapLevel, PostmanLoader.levelTypeLoading);
		Assert.Contains(Engine.Lines, l => l.EndsWith("scene: map"));
	}
}
