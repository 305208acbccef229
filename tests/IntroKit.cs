using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;

/// Starting the game at its intro, as a user does, with its own saved-data folder.
static class IntroKit
{
	/// When the logo is stamped and the start button takes touches.
	public const float ShowLength = 9.5f;

	public static string NewDataFolder()
	{
		// A new GUID per call keeps each test's saved data apart.
		string folder = Path.Combine(Path.GetTempPath(), "postman-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// A fresh start of the game (a new process would be) on a data folder, at the intro.
	public static Player Start(string dataFolder)
	{
		// Set before the player starts so the intro reads and writes this folder.
		Application.persistentDataPath = dataFolder;
		Player player = new Player();
		player.Start("intro");
		return player;
	}

	public static bool Printed(string text)
	{
		return Engine.Lines.Any(l => l.Contains(text));
	}

	/// Solves the parents lock as a parent does: reads the sum and taps the answer that equals it.
	public static void SolveLock(Player player, bool right)
	{
		string question = Player.Find("LockQuestion").GetComponent<TextMesh>().text;
		// The question reads like "3 + 4": terms 0 and 2 are summed, here to 7.
		string[] terms = question.Split(' ');
		int sum = int.Parse(terms[0]) + int.Parse(terms[2]);
		GameObject answer = Enumerable.Range(0, 3).Select(i => Player.Find("LockAnswer" + i))
			.First(a => (a.GetComponent<TextMesh>().text == sum.ToString()) == right);
		player.Tap(answer.name);
	}
}
