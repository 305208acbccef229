// Stand-in for UnityEngine.Application (Unity engine): level loading through the scene builders the host
// registered (LoadLevel at the end of the frame, additive loads after it), OpenURL and Quit printed as
// `url:` and `quit:` lines, the platform and the persistent data folder from settings (environment variables
// POSTMAN_PLATFORM, POSTMAN_EDITOR and POSTMAN_DATA_PATH).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback logCallback;

		/// Unity 4: one handler gets every Debug line.
		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		internal static void Logged(string kind, string text)
		{
			LogType type = kind == "error" ? LogType.Error : kind == "warning" ? LogType.Warning : LogType.Log;
			if (logCallback != null) logCallback(text, "", type);
		}

		static RuntimePlatform? platformSetting;
		static bool? editorSetting;
		static string dataPathSetting;

		public static RuntimePlatform platform
		{
			get
			{
				if (platformSetting == null)
				{
					RuntimePlatform p;
					string env = Environment.GetEnvironmentVariable("POSTMAN_PLATFORM");
					platformSetting = env != null && Enum.TryParse(env, true, out p) ? p : RuntimePlatform.LinuxPlayer;
				}
				return platformSetting.Value;
			}
			set { platformSetting = value; }
		}

		public static bool isEditor
		{
			get
			{
				if (editorSetting == null) editorSetting = Environment.GetEnvironmentVariable("POSTMAN_EDITOR") == "1";
				return editorSetting.Value;
			}
			set { editorSetting = value; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = dataPathSetting ?? Environment.GetEnvironmentVariable("POSTMAN_DATA_PATH")
					?? Path.Combine(Path.GetTempPath(), "postman-data");
				Directory.CreateDirectory(path);
				return path;
			}
			set { dataPathSetting = value; }
		}

		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
		public static string version { get { return "1.0"; } }

		public static void LoadLevel(string name)
		{
			Engine.RequestLevel(name);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.RequestAdditive(name);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.RequestAdditive(name);
		}

		public static void OpenURL(string url)
		{
			Engine.Print("url", url);
		}

		public static void Quit()
		{
			Engine.Print("quit", "Application.Quit");
			Engine.RequestQuit();
		}
	}
}
