using System.Collections;

namespace LorleMex
{
	/// <summary>
	/// The framework's coroutine task: runs an IEnumerator on the game's Task runner.
	/// </summary>
	public class CsTask
	{
		private Task task;

		public CsTask(IEnumerator coroutine, bool autoStart)
		{
			task = new Task(coroutine, autoStart);
		}

		public void Stop()
		{
			task.Stop();
		}
	}
}
