using System;
using System.IO;
using System.Linq;
using Host;
using LorleMex;
using LorleMex.RateMe;
using LorleMex.RateMe.PopUp;
using UnityEngine;
using Xunit;

/// The rate-me popup of the main-screen overlay, its play-time timer and the review link behind the parents lock.
public class RateMeTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance per test, so each test gets its own empty data folder.
	/// </summary>
	readonly string data = Path.Combine(Path.GetTempPath(), "postman-rateme-" + Guid.NewGuid().ToString("N"));

	public RateMeTests()
	{
		Application.persistentDataPath = data;
	}

	public void Dispose()
	{
		Application.persistentDataPath = null;
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	/// A start of the game on the intro, with the rate-me data saved as the game saves it (none when playTime is null),
	/// run until the rate-me button has slid in and a due popup has grown in.
	static Player Intro(float? playTime = null, string ratedVersion = "")
	{
		Player player = new Player();
		if (playTime != null)
		{
			// Saved before Start so the intro reads it when it loads.
			CsDataManager.GetDataManager().SetRateMeData(new CsDataRateMe { ratedversion = ratedVersion, lastplaytime = playTime.Value });
		}
		player.Start("intro");
		player.Wait(3f);
		return player;
	}

	static CsRateMePopUp PopUp()
	{
		return UnityEngine.Object.FindObjectOfType<CsRateMePopUp>();
	}

	static bool LockOpen()
	{
		return CsParentsLockScreen.GetInstance().IsScreenCovering();
	}

	[Fact]
	public void AfterEnoughPlayTimeThePopUpLeadsThroughTheLockToTheReviewPageOnce()
	{
		// enough for a second showing too: only the rating keeps the popup away after the restart
		Player player = Intro(1300f);
		Assert.True(PopUp().IsScreenCovering());
		Assert.Equal(new Vector3(4f, 3f, 1f), GameObject.Find("PopUp").transform.localScale);

		player.Tap("RateMeTouchArea");
		Assert.True(LockOpen());
		Assert.DoesNotContain(Engine.Lines, l => l.Contains("url:"));

		IntroKit.SolveLock(player, true);
		player.Wait(1f);
		Assert.False(PopUp().IsScreenCovering());
		Assert.Contains(Engine.Lines, l => l.EndsWith("url: market://details?id=com.example.pandapostman"));
		// The review records the game's version, which keeps the popup away from then on.
		Assert.Equal("1.0", CsDataManager.GetDataManager().GetRateMeData().ratedversion);

		Intro();
		Assert.False(PopUp().IsScreenCovering());
	}

	[Fact]
	public void NotYetTimeUntilThePlayTimeSavedOnPauseAddsUp()
	{
		// 590 seconds is not yet enough. Ten more seconds, saved on pause as 600 to 605, are
		// enough on the next start.
		Player player = Intro(590f);
		Assert.False(PopUp().IsScreenCovering());

		player.Wait(10f);
		player.Run("pause");
		Assert.InRange(CsDataManager.GetDataManager().GetRateMeData().lastplaytime, 600f, 605f);

		Intro();
		Assert.True(PopUp().IsScreenCovering());
		Assert.Equal(1, CsDataManager.GetDataManager().GetRateMeData().popupshowtimes);
	}

	[Fact]
	public void ARatedVersionGetsNoPopUp()
	{
		Intro(5000f, "1.0");

		Assert.False(PopUp().IsScreenCovering());
		Assert.DoesNotContain(Engine.Lines, l => l.EndsWith("track: RatePopUpSeen"));
	}

	[Fact]
	public void TheCloseButtonHidesThePopUpWhichThenLeavesTheStartButtonFree()
	{
		Player player = Intro(700f);

		player.Tap("RateMeClose");
		player.Wait(0.5f);
		Assert.False(PopUp().IsScreenCovering());
		// Hidden, the popup is scaled to 0 by 0; shown, it is 4 by 3.
		Assert.Equal(new Vector3(0f, 0f, 1f), GameObject.Find("PopUp").transform.localScale);
		Assert.Contains(Engine.Lines, l => l.EndsWith("track: RatePopUpExit"));

		player.Wait(8f);
		player.Tap("StartButton");
		Assert.False(LockOpen());
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: Panda GoOut"));
	}

	[Fact]
	public void TheBackButtonHidesThePopUpAndDoesNotQuit()
	{
		Player player = Intro(700f);

		player.Key(KeyCode.Escape);
		player.Wait(0.5f);
		// Escape closes the popup instead of quitting the game.
		Assert.False(player.Quit);
		Assert.False(PopUp().IsScreenCovering());
		Assert.Contains(Engine.Lines, l => l.EndsWith("track: RatePopUpExit"));
	}
}
