using System;
using System.Reflection;
using UnityEngine;

namespace Host.Scenes
{
	/// The "obb" scene of Google Play builds: the expansion-file screen (OBBDownloaderScene and its OBBDownloader),
	/// the snippet that shows "downloading" or "no external storage", and the first game scene to start, "intro".
	public static class ObbScene
	{
		public static void Build()
		{
			SceneKit.MainCamera(new Vector3(0f, 0f, -10f), Vector3.zero);

			GameObject snippet = SceneKit.Object("ObbSnippet");
			snippet.AddComponent<MeshRenderer>();
			snippet.AddComponent<TextMesh>();
			LorleMex.CsLanguageSnippet obbSnippet = SceneKit.Add<LorleMex.CsLanguageSnippet>(snippet);

			GameObject scene = SceneKit.Object("OBBDownloaderScene");
			Type testMode = typeof(OBBDownloader).GetNestedType("TestMode", BindingFlags.NonPublic);
			OBBDownloader downloader = SceneKit.Add<OBBDownloader>(scene,
				"LVLKey", "placeholder-licence-key",
				"testMode", Enum.Parse(testMode, "OBBDownload"),
				"versionCode", 1,
				"setManuallyVersionCode", false);
			SceneKit.Add<OBBDownloaderScene>(scene, "obbDownloader", downloader, "obbSnippet", obbSnippet, "sceneToStart", "intro");
		}
	}
}
