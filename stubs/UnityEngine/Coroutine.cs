// Stand-in for Unity's coroutines and yield instructions (Unity engine): yield return null, WaitForSeconds,
// WaitForFixedUpdate, WaitForEndOfFrame, nested IEnumerators and Coroutines, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// What a coroutine can wait on until it is done (AsyncOperation, WWW).
	internal interface IWaitable
	{
		bool Done { get; }
	}

	public class AsyncOperation : YieldInstruction, IWaitable
	{
		internal bool done;

		bool IWaitable.Done { get { return done; } }

		public bool isDone { get { return done; } }
		/// <summary>
		/// progress reads only 0 or 1 from the done flag in this stub, while Unity reports values
		/// in between as loading goes on, stopping at 0.9 while a scene waits for activation.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		/// <summary>
		/// In this stub the value is only stored and nothing here reads it, while in Unity setting
		/// it false holds a scene load before activation and keeps isDone false.
		/// </summary>
		public bool allowSceneActivation { get; set; }
		public int priority { get; set; }
	}

	internal enum Phase
	{
		Update,
		FixedUpdate,
		EndOfFrame
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		internal Phase phase = Phase.Update;
		float resumeAt;
		Func<bool> waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Stop()
		{
			finished = true;
			owner.coroutines.Remove(this);
		}

		/// True when the coroutine may run in this phase now.
		internal bool Ready(Phase now)
		{
			if (finished || now != phase) return false;
			if (Time.time + 1e-5f < resumeAt) return false;
			return waitUntil == null || waitUntil();
		}

		internal void Advance()
		{
			phase = Phase.Update;
			resumeAt = 0f;
			waitUntil = null;
			while (!finished)
			{
				if (owner.destroyed)
				{
					Stop();
					return;
				}
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Engine.ReportException(e);
					Stop();
					return;
				}
				if (finished) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					stack.Push(nested);
					continue;
				}
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null) resumeAt = Time.time + wait.seconds;
				else if (current is WaitForFixedUpdate) phase = Phase.FixedUpdate;
				else if (current is WaitForEndOfFrame) phase = Phase.EndOfFrame;
				else if (current is Coroutine)
				{
					Coroutine other = (Coroutine)current;
					waitUntil = () => other.finished;
				}
				else if (current is IWaitable)
				{
					IWaitable op = (IWaitable)current;
					waitUntil = () => op.Done;
				}
				return;
			}
		}
	}
}
