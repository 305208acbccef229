using UnityEngine;

namespace LorleMex
{
	/// <summary>
	/// Shows a language snippet, a short text by id from the game's snippet file (Resources/languagesnippets:
	/// one snippet a line, id=text), on this object's TextMesh.
	/// </summary>
	public class CsLanguageSnippet : MonoBehaviour
	{
		private const string SnippetsPath = "languagesnippets";

		public void SetSnippet(string id)
		{
			string text = FindSnippet(id);
			if (text == null)
			{
				Debug.LogWarning("CsLanguageSnippet: no snippet " + id);
				// A missing snippet shows its id, so the gap is visible on screen.
				text = id;
			}
			GetComponent<TextMesh>().text = text;
			GetComponent<Renderer>().enabled = true;
		}

		private static string FindSnippet(string id)
		{
			TextAsset snippets = Resources.Load(SnippetsPath, typeof(TextAsset)) as TextAsset;
			if (snippets == null)
			{
				return null;
			}
			foreach (string line in snippets.text.Split('\n'))
			{
				int separator = line.IndexOf('=');
				// separator > 0 skips lines without '=' and lines with an empty id. The first
				// match wins, and Trim drops a trailing '\r'.
				if (separator > 0 && line.Substring(0, separator).Trim() == id)
				{
					return line.Substring(separator + 1).Trim();
				}
			}
			return null;
		}
	}
}
