/*
 * Drives the game from the intro through the parents lock onto the parents page, then checks how
 * the page behaves: leaving it, its music, sound and purchase toggles, the info popup, and how its
 * layers are shown and stacked. Each test saves into its own temporary folder through
 * persistentDataPath, so a setting one test saves, such as music turned off, is read back only
 * within that test. The helpers build on each other: Intro starts the game, SolveLock opens the
 * page from the intro, and ParentsPage chains the two.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using LorleMex.ParentsPage;
using UnityEngine;
using Xunit;

/// The parents page, reached from the intro through the parents lock (CsParentsPage, its layers, toggles,
/// info popup and home button).
public class ParentsPageTests : IDisposable
{
	/// <summary>
	/// A new folder name per instance. xUnit makes one instance per test, so each test starts
	/// saving into an empty folder.
	/// </summary>
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "postman-pp-" + Guid.NewGuid().ToString("N"));

	public ParentsPageTests()
	{
		Application.persistentDataPath = dataPath;
	}

	public void Dispose()
	{
		Application.persistentDataPath = null;
		// The recursive delete removes whatever the game saved during the test. The folder may not
		// exist if nothing was saved, hence the check.
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// A fresh start of the game on the intro (with its own version file when given), its overlay shown.
	static Player Intro(string version = null)
	{
		Player player = new Player();
		// The resource is registered before Start, so the version text is in place when the intro
		// begins. The purchases test passes one to change what the page offers.
		if (version != null) Engine.RegisterResource("version", new TextAsset(version) { name = "version" });
		player.Start("intro");
		player.Wait(10f);
		return player;
	}

	/// Taps the for-parents button and the lock's answer: the right one (the sum shown) or a wrong one.
	static void SolveLock(Player player, bool right = true)
	{
		player.Tap("ForParentsButton");
		IntroKit.SolveLock(player, right);
		player.Wait(0.2f);
	}

	static Player ParentsPage(string version = null)
	{
		Player player = Intro(version);
		SolveLock(player);
		return player;
	}

	static bool Loaded(string scene)
	{
		// Scene loads appear in the engine log as lines ending in "scene: " followed by the level
		// name.
		return Engine.Lines.Any(l => l.EndsWith("scene: " + scene));
	}

	static float MusicVolume()
	{
		// Reads the private static musicVolume field by reflection, with null as the target
		// because the field is static. If the field is renamed, GetField returns null and this
		// line throws.
		return (float)typeof(AudioVolumeControl).GetField("musicVolume", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	[Fact]
	public void OpensFromTheIntroAfterTheLockAndTheBackButtonGoesHome()
	{
		Player player = ParentsPage();
		Assert.Equal("parentspage", Application.loadedLevelName);
		Assert.NotNull(Player.Find("ParentsPage"));

		player.Key(KeyCode.Escape);
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.Contains(Engine.Lines, l => l.EndsWith("track: ParentsExit"));
		Assert.False(player.Quit);
	}

	[Fact]
	public void AWrongAnswerKeepsThePageClosed()
	{
		Player player = Intro();
		SolveLock(player, false);

		Assert.False(Loaded("parentspage"));
		Assert.Contains(Engine.Lines, l => l.EndsWith("track: LockFail"));
	}

	[Fact]
	public void MusicTurnedOffIsSavedAndSilencesTheIntroAfterARestart()
	{
		Player player = ParentsPage();
		Assert.True(Player.Find("MusicToggle").GetComponent<CsParentsPageMusicToggle>().IsOn());
		player.Tap("MusicToggle");
		player.Tap("HomeButton");
		player.Wait(0.5f);
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.Equal(0f, MusicVolume());

		// A new Player over the same persistentDataPath acts as a restart: the saved music setting
		// must be read back and applied before any toggle is touched.
		player = new Player();
		player.Start("intro");
		player.Wait(0.5f);
		Assert.Equal(0f, MusicVolume());
		Assert.False(SavingManager.GetManager().musicEnabled);
		Assert.True(SavingManager.GetManager().soundEnabled);
	}

	[Fact]
	public void SoundTurnedOffSilencesTheIntroSounds()
	{
		Player player = ParentsPage();
		player.Tap("SoundToggle");
		Assert.False(Player.Find("SoundToggle/OnMark").activeSelf);
		player.Tap("HomeButton");
		player.Wait(0.5f);

		Assert.Equal(0f, Player.Find("BikeRide").GetComponent<AudioSource>().volume);
		Assert.False(SavingManager.GetManager().soundEnabled);
	}

	[Fact]
	public void TheInfoPopUpBlocksThePageUntilClosed()
	{
		Player player = ParentsPage();
		player.Tap("InfoButton");
		Assert.True(Player.Find("InfoPopUp").activeSelf);

		// While the popup is open, these taps and the Escape key reach only the popup. The level
		// stays, the music toggle stays on, and Escape closes the popup rather than leaving the
		// page.
		player.Tap("HomeButton");
		player.Tap("MusicToggle");
		player.Key(KeyCode.Escape);
		Assert.False(Player.Find("InfoPopUp").activeSelf);
		Assert.Equal("parentspage", Application.loadedLevelName);
		Assert.True(Player.Find("MusicToggle").GetComponent<CsParentsPageMusicToggle>().IsOn());

		player.Tap("HomeButton");
		Assert.Equal("intro", Application.loadedLevelName);
	}

	[Fact]
	public void LayersNotOfferedAreHiddenAndTheRestStackedInTheMiddle()
	{
		ParentsPage();
		Transform sound = Player.Find("SoundSettingsLayer").transform;

		Assert.False(Player.Find("InAppPurchaseLayer").activeSelf);
		Assert.False(Player.Find("CustomToggleLayer").activeSelf);
		Assert.Equal(-2f, sound.localPosition.y);
		// the page is 9 high around 0, the layers 4: from 2 down to -2
		Assert.Equal(2f, Player.Find("Layers").transform.position.y, 3);
	}

	[Fact]
	public void PurchasesEnabledByThePlatformAddTheirLayerWithTheToggleOff()
	{
		// Only the version text differs from the other tests. With it, the page offers the
		// purchase layer, as the assertions below check.
		Player player = ParentsPage("1\n0\n4.6\n1.0\nGoogle\ntrue\ncom.example.pandapostman\n1");
		GameObject purchases = Player.Find("InAppPurchaseLayer");

		Assert.True(purchases.activeSelf);
		// The purchase layer goes below the sound layer at -4. The stack's top rises from 2 to
		// 2.75, so the taller stack stays in the middle of the page.
		Assert.Equal(-4f, purchases.transform.localPosition.y);
		Assert.Equal(2.75f, Player.Find("Layers").transform.position.y, 3);
		Assert.False(Player.Find("InAppPurchaseToggle").GetComponent<CsParentsPageInAppPurchaseToggle>().IsOn());

		player.Tap("InAppPurchaseToggle");
		Assert.True(CsMainScreenOverlay.GetConnector().GetInAppPurchaseEnabled());
		Assert.Contains(Engine.Lines, l => l.Contains("track: ParentsInAppPurchaseToggle") && l.Contains("True"));
	}
}
