/*
 * Loads the version text asset on the first GetData call and reads each value from the line whose
 * index is its VersionFileParams member. The PlatformData is then cached in a static field, so
 * later calls never reread the file.
 */
using System;
using UnityEngine;

/// <summary>
/// Reads the build's version file (Resources/version: one value a line, in the order of VersionFileParams).
/// </summary>
public static class PlatformChecker
{
	private const string VersionFilePath = "version";

	private static PlatformData data;

	public static PlatformData GetData()
	{
		if (data == null)
		{
			data = new PlatformData();
			TextAsset versionFile = Resources.Load(VersionFilePath, typeof(TextAsset)) as TextAsset;
			string[] lines = versionFile == null ? new string[0] : versionFile.text.Split('\n');

			data.bundleVersion = Line(lines, VersionFileParams.BundleVersion);
			data.bundleIdentifier = Line(lines, VersionFileParams.BundleIdentifier);
			bool.TryParse(Line(lines, VersionFileParams.IAPEnabled), out data.iapEnabled);
			// Parsing ignores case. On failure, platform keeps its default first member, Google,
			// which the warning names.
			if (!Enum.TryParse(Line(lines, VersionFileParams.Platform), true, out data.platform))
			{
				Debug.LogWarning("PlatformChecker: no platform in the version file, " + data.platform + " assumed");
			}
		}
		return data;
	}

	public static DeploymentPlatform GetPlatform()
	{
		return GetData().platform;
	}

	private static string Line(string[] lines, VersionFileParams param)
	{
		int index = (int)param;
		// Trimming also drops the carriage return left by CRLF line ends.
		return index < lines.Length ? lines[index].Trim() : string.Empty;
	}
}
