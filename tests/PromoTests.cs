/*
 * Exercises the promotion request, the data parser, and the more-apps splash and page, with a
 * local server answering the game's requests. WithServer starts the server, points the game at it
 * through the POSTMAN_PROMO_SERVER environment variable, and gives the test a function that
 * returns the server's log lines so far. Afterwards it restores the variable and disposes of the
 * server, even when the test fails. The tests check the request the game sends, what the splash
 * and page show from the answer, the tracking events, the retries on failure, and how the parser
 * stores good and broken documents.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Host;
using LorleMex;
using LorleMex.Data;
using UnityEngine;
using Xunit;

/// The promotion server and the "more apps" splash (CsServerCaller, WWW, CsDataXmlParser, CsDataManager, CsSplash,
/// CsLoadableImage, CsSplashAnimator, CsPromoPage), against the stand-in server on a free loopback port.
public class PromoTests
{
	const string ServerSetting = "POSTMAN_PROMO_SERVER";

	/// Runs a test with the stand-in server serving a data file on a free port and the setting pointing the game at
	/// it (restored after); the test gets what the server printed so far. The server is stopped after.
	static void WithServer(string dataFile, Action<Func<string[]>> test)
	{
		string before = Environment.GetEnvironmentVariable(ServerSetting);
		StringWriter log = new StringWriter();
		using (PromoServer server = new PromoServer(0, dataFile, log))
		{
			server.Start();
			Environment.SetEnvironmentVariable(ServerSetting, "127.0.0.1:" + server.Port);
			try
			{
				// Each call takes a new snapshot of the log, locked on the writer, so lines
				// printed after an earlier call show up in later ones. Empty entries, such as the
				// one after the last newline, are dropped.
				test(() => { lock (log) return log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries); });
			}
			finally
			{
				// Restored in finally so that a failing test doesn't leave the game pointed at a
				// server that is about to stop.
				Environment.SetEnvironmentVariable(ServerSetting, before);
			}
		}
	}

	static Player Intro(float seconds)
	{
		Player player = new Player();
		player.Start("intro");
		player.Wait(seconds);
		return player;
	}

	/// The "moreapps" text the shipped data file holds for this game.
	static string MoreAppsText()
	{
		// Single throws unless the data file holds exactly one game with gid 31, the id the game
		// sends in its request.
		XElement game = XDocument.Load(PromoServer.DefaultDataFile).Root.Elements("game").Single(g => (string)g.Attribute("gid") == "31");
		return (string)game.Descendants("customstring").Single(c => (string)c.Attribute("key") == "moreapps").Attribute("value");
	}

	static string Text(string name)
	{
		return Player.Find(name).GetComponent<TextMesh>().text;
	}

	static bool Tracked(string trackingEvent)
	{
		return Engine.Lines.Any(l => l.EndsWith("track: " + trackingEvent));
	}

	[Fact]
	public void TheSplashSlidesInWithTheTextOfTheDataAndATapOpensThePromotionPage()
	{
		WithServer(PromoServer.DefaultDataFile, served =>
		{
			Player player = Intro(3f);

			// The lang value is left open; the rest of the query and the 200 answer must match.
			Assert.Contains(served(), l => l.StartsWith("GET /xpromotionxml?gid=31&pid=google_StandInDevice&lang=")
				&& l.Contains("&xpromoversion=1.3.3&uuid=0000-standin -> 200 OK"));
			Assert.Contains(served(), l => l.StartsWith("GET /images/moreapps.png -> 200 OK"));
			Assert.Equal(MoreAppsText(), Text("SplashText"));
			Assert.Equal(Player.Find("SplashIn").transform.localPosition, Player.Find("Splash").transform.localPosition);
			Assert.True(Tracked("CrossPromoSeenSplash"));

			player.Tap("Splash");
			Assert.True(Player.Find("PromoPanel").activeSelf);
			Assert.Equal(MoreAppsText(), Text("PromoText"));
			Assert.True(Tracked("CrossPromoEnter"));
			// The page opens right on the intro without the parents lock. Closing it keeps the
			// intro, which was loaded only once.
			Assert.False(Tracked("LockShow"));

			player.Tap("PromoClose");
			Assert.False(Player.Find("PromoPanel").activeSelf);
			Assert.True(Tracked("CrossPromoExit"));
			Assert.Equal(1, Engine.Lines.Count(l => l.EndsWith("scene: intro")));
		});
	}

	[Fact]
	public void TheCallCarryingTheDeviceIdGoesOverHttps()
	{
		WithServer(PromoServer.DefaultDataFile, served =>
		{
			Intro(3f);

			// The engine log shows the request as the game built it, over https, while the
			// server's log shows that it arrived. Single requires exactly one such request.
			string call = Engine.Lines.Single(l => l.Contains("www: GET ") && l.Contains("/xpromotionxml?"));
			Assert.Contains("&uuid=0000-standin", call);
			Assert.Contains("www: GET https://promo-server.example:8080/xpromotionxml?gid=31&", call);
			Assert.Contains(served(), l => l.StartsWith("GET /xpromotionxml?gid=31&") && l.Contains("-> 200 OK"));
			Assert.True(Tracked("CrossPromoSeenSplash"));
		});
	}

	[Fact]
	public void BeforeTheOverlayHasLoadedTheOnScreenPageIsNotOpen()
	{
		new Player();
		// The overlay is set up with a connector, but the intro has not run, so no page can be
		// open yet.
		CsMainScreenOverlay.Initialize(new CustomCsConnector());

		Assert.False(CsMainScreenOverlay.IsOnScreenPromoPageOpen());
	}

	[Fact]
	public void WithoutAnOnScreenPageTheSplashOpensThePromotionLevelThroughTheParentsLock()
	{
		WithServer(PromoServer.DefaultDataFile, served =>
		{
			Player player = Intro(3f);
			UnityEngine.Object.Destroy(Player.Find("PromoPage"));
			// Destroy takes effect at the end of the frame, so one frame runs before the tap.
			player.Frame();

			player.Tap("Splash");
			Assert.True(Player.Find("LockPanel").activeSelf);
			Assert.DoesNotContain(Engine.Lines, l => l.EndsWith("scene: PromoPage"));

			IntroKit.SolveLock(player, true);
			player.Wait(0.5f);
			Assert.Contains(Engine.Lines, l => l.EndsWith("scene: PromoPage"));
			Assert.True(Tracked("CrossPromoEnter"));
			Assert.True(Player.Find("PromoPanel").activeSelf);
			Assert.Equal(MoreAppsText(), Text("PromoText"));

			player.Tap("PromoClose");
			// Closing the page must bring back the intro as the last scene loaded.
			Assert.EndsWith("scene: intro", Engine.Lines.Last(l => l.Contains("scene: ")));
		});
	}

	[Fact]
	public void AnUnknownGameIsAskedFiveTimesMoreThenTheSplashStaysOut()
	{
		string dataFile = Path.Combine(Path.GetTempPath(), "postman-promotions-" + Guid.NewGuid().ToString("N") + ".xml");
		// The data file holds only game 7, so the game's request for game 31 gets a 404.
		File.WriteAllText(dataFile, "<promotions><game gid=\"7\"><xpromotion><splash image=\"http://promo-server.example:8080/images/moreapps.png\"/></xpromotion></game></promotions>");
		try
		{
			WithServer(dataFile, served =>
			{
				// Ten seconds leaves time for the first request and all five retries.
				Player player = Intro(10f);

				string[] calls = served().Where(l => l.StartsWith("GET /xpromotionxml?gid=31&")).ToArray();
				Assert.Equal(6, calls.Length);
				Assert.All(calls, l => Assert.EndsWith("-> 404 Not Found (25 bytes)", l.Trim()));
				Assert.DoesNotContain("&retry=", calls[0]);
				// The first request carries no retry parameter, and retries 1 to 5 follow in
				// order. The trailing space ends the query in the log line, so "retry=1" can't
				// match "retry=10".
				for (int i = 1; i <= 5; i++) Assert.Contains("&retry=" + i + " ", calls[i]);
				Assert.Equal(Player.Find("SplashOut").transform.localPosition, Player.Find("Splash").transform.localPosition);
				Assert.False(Tracked("CrossPromoSeenSplash"));

				player.Tap("StartButton");
				player.Wait(1.5f);
				// A failed promotion must not block the intro: Start still leads to the post
				// office.
				Assert.Contains(Engine.Lines, l => l.EndsWith("scene: postoffice"));
			});
		}
		finally
		{
			File.Delete(dataFile);
		}
	}

	[Fact]
	public void OfflineTheCallIsRetriedFiveTimesAndTheIntroGoesOn()
	{
		string before = Environment.GetEnvironmentVariable(ServerSetting);
		// With the setting unset, the requests go to the built-in https address and are logged as
		// offline.
		Environment.SetEnvironmentVariable(ServerSetting, null);
		try
		{
			Player player = Intro(10f);

			Assert.Equal(6, Engine.Lines.Count(l => l.Contains("www: GET https://promo-server.example:8080/xpromotionxml?gid=31&") && l.EndsWith("(offline)")));
			Assert.False(Tracked("CrossPromoSeenSplash"));
			// With no answer, the splash keeps its built-in text.
			Assert.Equal("More apps", Text("SplashText"));
			player.Tap("StartButton");
			player.Wait(1.5f);
			Assert.Contains(Engine.Lines, l => l.EndsWith("scene: postoffice"));
		}
		finally
		{
			Environment.SetEnvironmentVariable(ServerSetting, before);
		}
	}

	[Fact]
	public void TheParserStoresAWellFormedDocument()
	{
		new Player();
		int parsed = 0;
		Action onParsed = () => parsed++;
		// OnXmlParsed is static, so the handler is removed in finally to keep later parses from
		// counting.
		CsDataXmlParser.OnXmlParsed += onParsed;
		try
		{
			CsDataXmlParser.ParseXmlAndStoreAsData("<xpromotion><splash image=\"http://a/s.png\"/><trailer splashimage=\"http://a/t.png\" splashtext=\"New!\"/>"
				+ "<customstring key=\"moreapps\" value=\"More\"/><rateme playtime=\"90.5\" reviewurl=\"http://a/review\"/></xpromotion>");

			CsDataManager data = CsDataManager.GetDataManager();
			Assert.Equal(1, parsed);
			// Parsing has finished by the time the call returns, and the parsing flag is down
			// again.
			Assert.False(CsDataXmlParser.IsXmlParsing());
			Assert.Equal("http://a/s.png", data.GetSplashData().image);
			Assert.True(data.HasTrailerData());
			Assert.Equal("http://a/t.png", data.GetTrailerData().splashimage);
			Assert.Equal("New!", data.GetTrailerData().splashtext);
			Assert.Equal("More", data.GetCustomStringData("moreapps").value);
			// A key that is not in the document gives null.
			Assert.Null(data.GetCustomStringData("other"));
			Assert.Equal(90.5f, data.GetRateMeSettings().playtime);
			Assert.Equal("http://a/review", data.GetRateMeSettings().reviewurl);
		}
		finally
		{
			CsDataXmlParser.OnXmlParsed -= onParsed;
		}
	}

	[Fact]
	public void TheParserLeavesTheDataAsItWasOnABrokenDocument()
	{
		new Player();
		int parsed = 0;
		Action onParsed = () => parsed++;
		CsDataXmlParser.OnXmlParsed += onParsed;
		try
		{
			CsDataXmlParser.ParseXmlAndStoreAsData("<xpromotion><splash image=\"http://a/s.png\"/><customstring key=\"moreapps\" value=\"More\"/></xpromotion>");
			// A truncated document must be neither stored nor announced through the event.
			CsDataXmlParser.ParseXmlAndStoreAsData("<xpromotion><splash image=\"http://a/other.png\"/><customstring key=\"moreapps\"");
			// This document is well-formed, but the test expects it to be rejected too: the count
			// stays at 1 and the first splash image is kept. Its rateme element has no playtime.
			CsDataXmlParser.ParseXmlAndStoreAsData("<xpromotion><splash image=\"http://a/other.png\"/><rateme reviewurl=\"http://a/review\"/></xpromotion>");

			CsDataManager data = CsDataManager.GetDataManager();
			Assert.Equal(1, parsed);
			Assert.False(CsDataXmlParser.IsXmlParsing());
			Assert.Equal("http://a/s.png", data.GetSplashData().image);
			Assert.Equal("More", data.GetCustomStringData("moreapps").value);
		}
		finally
		{
			CsDataXmlParser.OnXmlParsed -= onParsed;
		}
	}
}
