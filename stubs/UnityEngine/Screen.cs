// Stand-in for UnityEngine.Screen and SystemInfo (Unity engine): a fixed 1024 x 768 screen and a plain device.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static float dpi { get { return 132f; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string deviceUniqueIdentifier { get { return "0000-standin"; } }
		public static string operatingSystem { get { return "StandIn OS"; } }
	}
}
