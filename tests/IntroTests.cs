/*
 * Each test starts the intro through IntroKit, usually in a fresh data folder. It moves time on
 * with Wait or Frame, taps objects by name, and then checks printed engine lines, scene objects
 * and FlurryAgent.Events. Tests that pass one data folder to several IntroKit.Start calls check
 * what the intro saves and reads back on the next start. The test that sets an environment
 * variable clears it in finally, so later tests do not start in test mode.
 */
using System;
using System.Linq;
using Host;
using LorleMex;
using UnityEngine;
using Xunit;

/// The intro: the show, its scenery, level loading, the settings bridge, the overlay,
/// the parents lock, test mode and tracking.
public class IntroTests
{
	[Fact]
	public void TheShowEndsWithTheStartButtonWhichSendsThePandaOffToThePostOffice()
	{
		// The tap after five seconds comes before the show ends, so it must not send the panda
		// out. The two waits add up to ShowLength, after which the same tap does.
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		player.Wait(5f);
		player.Tap("StartButton");
		Assert.False(IntroKit.Printed("anim: Panda GoOut"));

		player.Wait(IntroKit.ShowLength - 5f);
		// The precision argument rounds to one decimal, so any progress from 0.95 up to just under
		// 1.05 passes.
		Assert.Equal(1f, Player.Find("Logo/LogoWriting").GetComponent<Renderer>().material.GetFloat("_Progress"), 1);
		Assert.True(Player.Find("Stamp").GetComponent<Renderer>().enabled);
		Assert.True(IntroKit.Printed("sound: play LogoStamp"));
		player.Tap("StartButton");
		Assert.True(IntroKit.Printed("anim: Panda GoOut"));
		Assert.False(IntroKit.Printed("scene: postoffice"));
		// The scene line appears only after a further second, not on the tap itself.
		player.Wait(1f);
		Assert.True(IntroKit.Printed("scene: postoffice"));
		Assert.Equal(PostmanLoader.LevelType.PostOfficeLevel, PostmanLoader.levelTypeLoading);
	}

	[Fact]
	public void BackQuits()
	{
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		player.Wait(2f);
		// Escape on the bare intro, with no lock or overlay open, ends the app.
		player.Key(KeyCode.Escape);
		Assert.True(player.Quit);
	}

	[Fact]
	public void TheClockShowsTheTimeCloudsSwingAndThePandaFidgets()
	{
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		// The current time is read before the waits, and the hands are compared with it 30 seconds
		// later.
		DateTime now = DateTime.Now;
		player.Wait(1f);
		float cloud = Player.Find("Cloud2").transform.localEulerAngles.z;
		player.Wait(29f);

		// For 3:30, minuteAngle is 360 - 30/60·360 = 180 and hourAngle is 360 - 3.5/12·360 = 255.
		// One dial minute is 6 degrees, so ±6.1 accepts the minute hand one minute off. The hour
		// hand moves 0.5 degrees per minute, so ±1 allows about two minutes.
		float minuteAngle = 360f - now.Minute / 60f * 360f;
		// Mathf.DeltaAngle gives the signed shortest difference, so 359 against 1 counts as 2
		// degrees, not 358.
		Assert.InRange(Mathf.DeltaAngle(Player.Find("MinuteHand").transform.localEulerAngles.z, minuteAngle), -6.1f, 6.1f);
		float hourAngle = 360f - (now.Hour % 12 + now.Minute / 60f) / 12f * 360f;
		Assert.InRange(Mathf.DeltaAngle(Player.Find("HourHand").transform.localEulerAngles.z, hourAngle), -1f, 1f);
		// localEulerAngles.z lies in 0 to 360, so a swing below zero would read as about 350 and
		// fall outside 5 to 30.
		Assert.InRange(Player.Find("Cloud2").transform.localEulerAngles.z, 5f, 30f);
		Assert.NotEqual(cloud, Player.Find("Cloud2").transform.localEulerAngles.z);
		Assert.True(IntroKit.Printed("anim: PandaModel ScratchHead") || IntroKit.Printed("anim: PandaModel LookAround"));
	}

	[Fact]
	public void CloudsWithTheirDefaultEdgesSwingBetweenThemEitherWay()
	{
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		// Two extra clouds are added with no edges set, one with its clockwise field true, to
		// check the default edges in both directions.
		Transform counterClockwise = SceneKit.Add<IntroCloud>(SceneKit.Object("DefaultCloud")).transform;
		Transform clockwise = SceneKit.Add<IntroCloud>(SceneKit.Object("DefaultClockwiseCloud"), "clockwise", true).transform;
		player.Wait(40f);
		float angle = counterClockwise.localEulerAngles.z;
		player.Wait(5f);

		Assert.NotEqual(angle, counterClockwise.localEulerAngles.z);
		// DeltaAngle against 0 turns a raw 350 into -10, so both clouds fit one range of -25 to 30
		// degrees.
		Assert.InRange(Mathf.DeltaAngle(0f, counterClockwise.localEulerAngles.z), -25f, 30f);
		Assert.InRange(Mathf.DeltaAngle(0f, clockwise.localEulerAngles.z), -25f, 30f);
	}

	[Fact]
	public void ALevelLoadStartsTheLoadSequenceAndKeepsWhatMustSurvive()
	{
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		int sequences = 0;
		// The handler counts OnStartLoadSequence raises, so one load raising it twice would fail
		// the check below.
		CustomLoader.OnStartLoadSequence += loader => sequences++;
		player.Wait(0.5f);
		GameObject startButton = GameObject.Find("StartButton");

		PostmanLoader.LoadLevel(PostmanLoader.LevelType.Intro);
		player.Frame();

		Assert.Equal(1, sequences);
		// The reload adds a second "scene: intro" line to the one from the first start.
		Assert.Equal(2, Engine.Lines.Count(l => l.EndsWith("scene: intro")));
		// Unity's overloaded == reports a destroyed object as null while the C# reference stays
		// set, which Assert.Null would not see.
		Assert.True(startButton == null);
		// Exactly one StartButton remains, the reloaded one, and PostmanLoader and ServerCaller
		// are still found after the load.
		Assert.Single(Engine.Objects, g => g.name == "StartButton");
		Assert.NotNull(GameObject.Find("PostmanLoader"));
		Assert.NotNull(GameObject.Find("ServerCaller"));
	}

	[Fact]
	public void SoundAndMusicSettingsAreSavedAndSetTheVolumesAtTheNextIntro()
	{
		// The same folder goes to all three starts, so settings set through the connector are read
		// back on each later start.
		string data = IntroKit.NewDataFolder();
		Player player = IntroKit.Start(data);
		player.Frame();
		ICsConnector connector = CsMainScreenOverlay.GetConnector();
		connector.SetSoundEnabled(false);
		connector.SetMusicEnabled(false);

		player = IntroKit.Start(data);
		player.Wait(1.5f);
		Assert.False(CsMainScreenOverlay.GetConnector().GetMusicEnabled());
		Assert.True(IntroKit.Printed("sound: play BikeRide"));
		// With sound off, the BikeRide sound still plays but at volume 0.
		Assert.Equal(0f, Player.Find("BikeRide").GetComponent<AudioSource>().volume);

		// Turning sound back on is saved too, and the next start gives BikeRide a volume above
		// zero.
		CsMainScreenOverlay.GetConnector().SetSoundEnabled(true);
		player = IntroKit.Start(data);
		player.Wait(1.5f);
		Assert.True(Player.Find("BikeRide").GetComponent<AudioSource>().volume > 0f);
	}

	[Fact]
	public void TheOverlaySlidesInOnTheFirstRunShowsAtOnceLaterAndBlocksTheGameWhileCovering()
	{
		string data = IntroKit.NewDataFolder();
		Player player = IntroKit.Start(data);
		player.Frame();
		// ForParentsIn marks where the parents button ends up. On the first run the button is
		// elsewhere at 1.3 s and there by 2.3 s.
		Vector3 parentsIn = Player.Find("ForParentsIn").transform.position;
		player.Wait(1.3f);
		Assert.NotEqual(parentsIn, Player.Find("ForParentsButton").transform.position);
		player.Wait(1f);
		Assert.Equal(parentsIn, Player.Find("ForParentsButton").transform.position);
		// Once the overlay has shown, the first-run flag is cleared, so the second start with this
		// folder places the button at once.
		Assert.False(SavingManager.GetManager().isFirstRun);

		player = IntroKit.Start(data);
		player.Wait(1.1f);
		Assert.Equal(parentsIn, Player.Find("ForParentsButton").transform.position);
		player.Wait(IntroKit.ShowLength);
		player.Tap("ForParentsButton");
		// While the overlay covers the screen, a StartButton tap does not load the post office.
		Assert.True(CsMainScreenOverlay.IsScreenCovering());
		player.Tap("StartButton");
		player.Wait(1.5f);
		Assert.False(IntroKit.Printed("scene: postoffice"));
	}

	[Fact]
	public void OnlyTheRightAnswerOpensTheParentsPage()
	{
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		player.Wait(3f);
		player.Tap("ForParentsButton");
		// SolveLock is called with true here and with false in the next test; only true leads to
		// the parents page.
		IntroKit.SolveLock(player, true);

		Assert.True(IntroKit.Printed("scene: parentspage"));
		Assert.Equal(PostmanLoader.LevelType.ParentsPage, PostmanLoader.levelTypeLoading);
	}

	[Fact]
	public void AWrongAnswerCloseOrBackKeepsItLocked()
	{
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		player.Wait(3f);
		player.Tap("ForParentsButton");
		IntroKit.SolveLock(player, false);
		// After a failed answer the lock no longer covers the screen.
		Assert.False(CsParentsLockScreen.GetInstance().IsScreenCovering());

		player.Tap("ForParentsButton");
		player.Tap("LockClose");
		player.Tap("ForParentsButton");
		// Escape while the lock is open closes it without quitting, unlike Escape on the bare
		// intro.
		player.Key(KeyCode.Escape);
		player.Wait(10f);

		Assert.False(IntroKit.Printed("scene: parentspage"));
		Assert.False(player.Quit);
		// Where keeps the order of FlurryAgent.Events. The failure must come first, then the
		// cancel by LockClose, then the cancel by Escape.
		Assert.Equal(new[] { "LockFail", "LockCancel", "LockCancel" },
			FlurryAgent.Events.Where(e => e == "LockFail" || e == "LockCancel" || e == "LockSuccess"));
	}

	[Fact]
	public void TestModeTurnsOnTheConsoleTheLogAndTheRateMeCountdown()
	{
		// The variable is set before IntroKit.Start because the checks below need the intro to
		// start in test mode.
		Environment.SetEnvironmentVariable("POSTMAN_TEST_MODE", "1");
		try
		{
			Player player = IntroKit.Start(IntroKit.NewDataFolder());
			player.Wait(3f);
			// Sending OnApplicationPause to every object produces the play-time saving log checked
			// below.
			Engine.SendToAll("OnApplicationPause", true);

			Assert.NotNull(UnityEngine.Object.FindObjectOfType<ObbetorDebugConsole>());
			Assert.True(IntroKit.Printed("log: CrossPromotion -> Saving current play time: "));
			CsGUITextLog countdown = GameObject.Find("RateMePopUpTimer").GetComponent<CsGUITextLog>();
			// The countdown's text is read through SceneKit.Get with the field name "text".
			Assert.StartsWith("Time to next RateMe popup: 9:", SceneKit.Get<string>(countdown, "text"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("POSTMAN_TEST_MODE", null);
		}
	}

	[Fact]
	public void UsageIsTracked()
	{
		Player player = IntroKit.Start(IntroKit.NewDataFolder());
		player.Wait(3f);
		player.Tap("ForParentsButton");
		IntroKit.SolveLock(player, true);

		// The check compares the whole sequence, so any extra or reordered event fails it.
		Assert.Equal(new[] { "OverlayShow", "ParentsClick", "LockShow", "LockSuccess", "ParentsEnter" }, FlurryAgent.Events);
		Assert.True(IntroKit.Printed("track: ParentsEnter"));
		// Outside test mode the CrossPromotion log line is not printed, in contrast to the
		// test-mode test.
		Assert.False(IntroKit.Printed("log: CrossPromotion"));
	}
}
