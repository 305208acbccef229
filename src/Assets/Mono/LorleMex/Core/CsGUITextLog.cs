/*
 * Draws the last logged line as a GUI label, half the screen wide, in the color, size and corner
 * last set.
 */
using UnityEngine;

namespace LorleMex
{
	/// <summary>
	/// A line of text drawn over the game, for test mode.
	/// </summary>
	public class CsGUITextLog : MonoBehaviour
	{
		private string text = string.Empty;
		private int size = 1;
		private Color color = Color.white;
		private TextAnchor position = TextAnchor.UpperLeft;

		public void SetLogSize(int size)
		{
			this.size = size;
		}

		public void SetLogColor(Color color)
		{
			this.color = color;
		}

		public void SetLogPosition(TextAnchor position)
		{
			this.position = position;
		}

		public void Log(string text)
		{
			this.text = text;
		}

		private void OnGUI()
		{
			float height = 20f * size;
			float width = Screen.width / 2f;
			// The anchor values run in rows of three, so MiddleCenter (4) gives column 1 and row
			// 1, which centers the label on both axes.
			int column = (int)position % 3;
			int row = (int)position / 3;
			GUI.color = color;
			GUI.Label(new Rect(column * (Screen.width - width) / 2f, row * (Screen.height - height) / 2f, width, height), text);
		}
	}
}
