/*
 * Loads three flags from key=value lines on the first GetManager call, and Save writes them back;
 * all callers share that one object.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's saved settings, kept in a file under Application.persistentDataPath.
/// </summary>
public class SavingManager
{
	private const string FileName = "settings.txt";

	private static SavingManager manager;

	public bool isFirstRun = true;
	public bool soundEnabled = true;
	public bool musicEnabled = true;

	public static SavingManager GetManager()
	{
		if (manager == null)
		{
			manager = new SavingManager();
			manager.Load();
		}
		return manager;
	}

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FileName); }
	}

	private void Load()
	{
		// With no file, the fields keep their true defaults.
		if (!File.Exists(FilePath))
		{
			return;
		}

		Dictionary<string, bool> values = new Dictionary<string, bool>();
		foreach (string line in File.ReadAllLines(FilePath))
		{
			string[] pair = line.Split('=');
			bool value;
			// Lines without exactly one '=' or with a value that is not a bool are skipped; a
			// repeated key keeps its last value.
			if (pair.Length == 2 && bool.TryParse(pair[1], out value))
			{
				values[pair[0]] = value;
			}
		}

		// When the file exists, a key absent from it leaves its field false, since TryGetValue
		// writes default(bool) on a miss.
		values.TryGetValue("isFirstRun", out isFirstRun);
		values.TryGetValue("soundEnabled", out soundEnabled);
		values.TryGetValue("musicEnabled", out musicEnabled);
	}

	public void Save()
	{
		File.WriteAllLines(FilePath, new string[] {
			"isFirstRun=" + isFirstRun,
			"soundEnabled=" + soundEnabled,
			"musicEnabled=" + musicEnabled
		});
	}
}
