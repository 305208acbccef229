using System;
using System.Threading;

namespace LorleMex
{
	/// <summary>
	/// Runs work off the main thread.
	/// </summary>
	public static class CsThreadManager
	{
		public static void RunAsync(Action action)
		{
			ThreadPool.QueueUserWorkItem(state => action());
		}
	}
}
