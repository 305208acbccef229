// Stand-in for UnityEngine.Resources (Unity engine): a prefab or asset the host registered under the path, or,
// for an asked-for asset type, a blank placeholder (missing art is a blank placeholder); null otherwise.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.FindResource(path);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Engine.FindResource(path);
			if (found != null) return systemTypeInstance.IsInstanceOfType(found) ? found : null;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) return new Texture2D(2, 2) { name = name };
			if (systemTypeInstance == typeof(AudioClip)) return new AudioClip(name, 1f);
			if (systemTypeInstance == typeof(TextAsset)) return new TextAsset("") { name = name };
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text { get { return content; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
	}
}
