/*
 * Each test sets the storage environment variable or Application.isEditor and starts the obb scene
 * through Obb. It then checks the ObbSnippet text, its renderer, whether the intro loaded and
 * whether the player quit. The environment variable and isEditor are restored in finally.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// The expansion-file screen of Google Play builds (OBBDownloaderScene, OBBDownloader, CsLanguageSnippet).
public class ObbTests
{
	const string StorageSetting = "POSTMAN_OBB_STORAGE";

	/// Starts the obb scene (with its own version file when given) and runs it for a second.
	static Player Obb(string version = null)
	{
		Player player = new Player();
		// The resource is registered before Start so the scene finds it under "version" when it
		// starts.
		if (version != null) Engine.RegisterResource("version", new TextAsset(version) { name = "version" });
		player.Start("obb");
		player.Wait(1f);
		return player;
	}

	static TextMesh Snippet()
	{
		return GameObject.Find("ObbSnippet").GetComponent<TextMesh>();
	}

	[Fact]
	public void ShowsDownloadingThenStartsTheIntroWhenTheFileIsThere()
	{
		string before = Environment.GetEnvironmentVariable(StorageSetting);
		// A new Guid gives each run its own storage directory, which is deleted afterwards.
		string storage = Path.Combine(Path.GetTempPath(), "postman-obb-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable(StorageSetting, storage);
		try
		{
			Player player = Obb();
			Assert.Equal("Downloading the game data...", Snippet().text);
			Assert.True(Snippet().GetComponent<Renderer>().enabled);
			// At 1 s the file is still downloading; by 3 s the intro has loaded.
			Assert.DoesNotContain(Engine.Lines, l => l.EndsWith("scene: intro"));

			player.Wait(2f);
			Assert.Contains(Engine.Lines, l => l.EndsWith("scene: intro"));
		}
		finally
		{
			Environment.SetEnvironmentVariable(StorageSetting, before);
			if (Directory.Exists(storage)) Directory.Delete(storage, true);
		}
	}

	[Fact]
	public void StaysOnNoStorageWithoutExternalStorage()
	{
		string before = Environment.GetEnvironmentVariable(StorageSetting);
		// With the variable cleared, the scene keeps showing the message for 6 s and neither loads
		// the intro nor quits.
		Environment.SetEnvironmentVariable(StorageSetting, null);
		try
		{
			Player player = Obb();
			player.Wait(5f);

			Assert.Equal("No external storage found. Please insert an SD card and restart the game.", Snippet().text);
			Assert.DoesNotContain(Engine.Lines, l => l.EndsWith("scene: intro"));
			Assert.False(player.Quit);
		}
		finally
		{
			Environment.SetEnvironmentVariable(StorageSetting, before);
		}
	}

	[Fact]
	public void QuitsOnAnotherPlatformOutsideTheEditor()
	{
		bool editor = Application.isEditor;
		Application.isEditor = false;
		try
		{
			// With isEditor false and this version resource, the scene has quit by the end of its
			// first second, logged the error and hidden the snippet.
			Player player = Obb("1\n0\n4.6\n1.0\nApple\nfalse\ncom.example.pandapostman\n1");

			Assert.True(player.Quit);
			Assert.Contains(Engine.Lines, l => l.EndsWith("error: OBB files are supported only on Google"));
			Assert.False(Snippet().GetComponent<Renderer>().enabled);
		}
		finally
		{
			Application.isEditor = editor;
		}
	}
}
