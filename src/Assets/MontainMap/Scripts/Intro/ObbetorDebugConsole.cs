/*
 * Survives scene loads, keeps the last ten log messages Unity reports and draws them as labels on
 * each GUI pass.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The test mode's on-screen debug console: shows the game's last log lines.
/// </summary>
public class ObbetorDebugConsole : MonoBehaviour
{
	private const int LineCount = 10;

	private List<string> lines = new List<string>();

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Application.RegisterLogCallback(OnLog);
		Debug.Log("ObbetorDebugConsole: debug console on");
	}

	private void OnDestroy()
	{
		// Unregisters so Unity stops calling a destroyed console.
		Application.RegisterLogCallback(null);
	}

	private void OnLog(string condition, string stackTrace, LogType type)
	{
		lines.Add(type + ": " + condition);
		// An eleventh message drops the oldest, so at most ten show, 20 pixels apart.
		if (lines.Count > LineCount)
		{
			lines.RemoveAt(0);
		}
	}

	private void OnGUI()
	{
		for (int i = 0; i < lines.Count; i++)
		{
			GUI.Label(new Rect(0f, 20f * i, Screen.width, 20f), lines[i]);
		}
	}
}
