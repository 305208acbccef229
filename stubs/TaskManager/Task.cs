// Stand-in for the TaskManager `Task` (third-party coroutine helper): an IEnumerator run as a coroutine on a hidden
// "~TaskManager" object, with Start/Stop/Pause/Unpause and a Finished event, as TaskManager.cs does.
using System.Collections;
using UnityEngine;

public class Task
{
	public delegate void FinishedHandler(bool manual);

	/// <summary>Raised once the coroutine ends; manual is true when Stop() ended it.</summary>
	public event FinishedHandler Finished;

	private IEnumerator coroutine;
	private bool running;
	private bool paused;
	private bool stopped;

	public Task(IEnumerator c, bool autoStart = true)
	{
		coroutine = c;
		if (autoStart)
		{
			Start();
		}
	}

	public bool Running
	{
		get { return running; }
	}

	public bool Paused
	{
		get { return paused; }
	}

	public void Start()
	{
		running = true;
		TaskManager.Runner.StartCoroutine(CallWrapper());
	}

	/// <summary>Ends the task at its next step (after what it is waiting for); Finished(true) follows.</summary>
	public void Stop()
	{
		stopped = true;
		running = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Unpause()
	{
		paused = false;
	}

	/// <summary>As TaskManager: waits one frame, then steps the coroutine, passing on what it yields.</summary>
	private IEnumerator CallWrapper()
	{
		yield return null;
		IEnumerator e = coroutine;
		while (running)
		{
			if (paused)
			{
				yield return null;
			}
			else if (e != null && e.MoveNext())
			{
				yield return e.Current;
			}
			else
			{
				running = false;
			}
		}
		FinishedHandler handler = Finished;
		if (handler != null)
		{
			handler(stopped);
		}
	}
}

/// <summary>The hidden object the tasks' coroutines run on.</summary>
internal class TaskManager : MonoBehaviour
{
	private static TaskManager runner;

	public static TaskManager Runner
	{
		get
		{
			if (runner == null)
			{
				GameObject go = new GameObject("~TaskManager");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<TaskManager>();
			}
			return runner;
		}
	}
}
