// Stand-in for GooglePlayDownloader (the Google Play OBB downloader plugin and its Java download activity): the
// external storage is the folder the POSTMAN_OBB_STORAGE setting names (unset: no external storage), the expansion
// path and main OBB file are where the plugin puts them, and FetchOBB "downloads" by pausing the app, creating the
// main OBB file after a while of game time and resuming the app (OnApplicationPause), as the activity does.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	private const string StorageSetting = "POSTMAN_OBB_STORAGE";
	private const float DownloadSeconds = 2f;

	public static string LVLKey;
	public static string obb_package;
	public static int obb_version;

	private static DownloadActivity activity;

	/// <summary>
	/// Reads the installed build's package name and version code (the version file), as the plugin asks the device.
	/// </summary>
	public static void Initialize()
	{
		obb_package = PlatformChecker.GetData().bundleIdentifier;
		if (obb_version == 0)
		{
			TextAsset versionFile = Resources.Load("version", typeof(TextAsset)) as TextAsset;
			string[] lines = versionFile == null ? new string[0] : versionFile.text.Split('\n');
			int index = (int)VersionFileParams.BundleVersionCode;
			if (index < lines.Length)
			{
				int.TryParse(lines[index].Trim(), out obb_version);
			}
		}
	}

	/// <summary>
	/// The folder of the game's expansion files, or null when no external storage is mounted.
	/// </summary>
	public static string GetExpansionFilePath()
	{
		string storage = Environment.GetEnvironmentVariable(StorageSetting);
		if (string.IsNullOrEmpty(storage))
		{
			return null;
		}
		return Path.Combine(storage, "Android", "obb", obb_package);
	}

	/// <summary>
	/// The main OBB file in the expansion folder, or null when it is not there.
	/// </summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null)
		{
			return null;
		}
		string main = Path.Combine(expansionFilePath, "main." + obb_version + "." + obb_package + ".obb");
		return File.Exists(main) ? main : null;
	}

	/// <summary>
	/// Starts the download activity (once at a time); the app pauses until it ends.
	/// </summary>
	public static void FetchOBB()
	{
		string expansionPath = GetExpansionFilePath();
		if (expansionPath == null || activity != null)
		{
			return;
		}
		GameObject go = new GameObject("~GooglePlayDownloader");
		UnityEngine.Object.DontDestroyOnLoad(go);
		activity = go.AddComponent<DownloadActivity>();
		activity.StartCoroutine(activity.Download(Path.Combine(expansionPath, "main." + obb_version + "." + obb_package + ".obb")));
		Engine.SendToAll("OnApplicationPause", true);
	}

	private class DownloadActivity : MonoBehaviour
	{
		public IEnumerator Download(string mainPath)
		{
			yield return new WaitForSeconds(DownloadSeconds);
			Directory.CreateDirectory(Path.GetDirectoryName(mainPath));
			File.WriteAllBytes(mainPath, new byte[0]);
			activity = null;
			Destroy(gameObject);
			Engine.SendToAll("OnApplicationPause", false);
		}
	}
}
