// Stand-in for Unity's animation (Unity engine): the legacy Animation with its clips and the Mecanim Animator
// with a table of states. Nothing moves: each clip or state is a length, a loop flag and its animation events
// (time, method, argument), which the host fills the way the scene's animation assets would. Time advances them,
// each event is sent to the components of the animated GameObject (or, when none takes it, of its parents), a finished state moves to its next state,
// and an `anim:` line is printed when a clip or state starts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;

		public AnimationEvent()
		{
		}

		/// A stand-in shortcut: an event at a time calling a method, with an optional argument.
		public AnimationEvent(float time, string functionName, object argument = null)
		{
			this.time = time;
			this.functionName = functionName;
			if (argument is string) stringParameter = (string)argument;
			else if (argument is int) intParameter = (int)argument;
			else if (argument is float) floatParameter = (float)argument;
			else objectReferenceParameter = argument as Object;
		}

		/// Calls the method on the target's scripts; false when none of them has it.
		internal bool Send(GameObject target)
		{
			bool sent = false;
			foreach (Component c in target.components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = Messages.Find(mb.GetType(), functionName);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object arg = null;
				if (ps.Length == 1)
				{
					Type t = ps[0].ParameterType;
					if (t == typeof(string)) arg = stringParameter;
					else if (t == typeof(float)) arg = floatParameter;
					else if (t == typeof(int)) arg = intParameter;
					else if (t == typeof(AnimationEvent)) arg = this;
					else arg = objectReferenceParameter;
				}
				Messages.Invoke(mb, m, arg);
				sent = true;
			}
			return sent;
		}

		/// Sends every event whose time lies in (from, to]; an event no script of the target takes goes on to the
		/// target's parents (a character's script hears the clips of its model, a child object).
		internal static void Fire(IEnumerable<AnimationEvent> events, float from, float to, GameObject target)
		{
			foreach (AnimationEvent e in events.Where(e => e.time > from && e.time <= to).OrderBy(e => e.time).ToList())
			{
				if (!target) return;
				for (Transform t = target.transform; t != null && !e.Send(t.gameObject); t = t.parent) { }
			}
		}
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		public float length;
		public WrapMode wrapMode;
		public bool legacy = true;

		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Once, params AnimationEvent[] events)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
			eventList.AddRange(events);
		}

		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set
			{
				eventList.Clear();
				eventList.AddRange(value);
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
		}
	}

	public sealed class AnimationState
	{
		internal AnimationClip clipValue;
		public string name;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;

		public AnimationClip clip { get { return clipValue; } }
		public float length { get { return clipValue.length; } }

		public float normalizedTime
		{
			get { return length <= 0f ? 1f : time / length; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable, IFrameTicked
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public void AddClip(AnimationClip newClip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clipValue = newClip, wrapMode = newClip.wrapMode });
			if (clip == null) clip = newClip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public AnimationState this[string name]
		{
			get { return states.FirstOrDefault(s => s.name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToList().GetEnumerator();
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			return clip != null && Play(states.First(s => s.clipValue == clip).name);
		}

		public bool Play(string animationName)
		{
			return Play(animationName, PlayMode.StopSameLayer);
		}

		public bool Play(string animationName, PlayMode mode)
		{
			AnimationState s = this[animationName];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animationName + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states.Where(o => o != s && (mode == PlayMode.StopAll || o.layer == s.layer))) other.enabled = false;
			s.enabled = true;
			s.weight = 1f;
			s.time = 0f;
			Engine.Print("anim", name + " " + animationName);
			return true;
		}

		public void CrossFade(string animationName)
		{
			Play(animationName);
		}

		public void CrossFade(string animationName, float fadeLength)
		{
			Play(animationName);
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string animationName)
		{
			AnimationState s = this[animationName];
			if (s == null) return;
			s.enabled = false;
			s.time = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState s in states) s.time = 0f;
		}

		public void Sample()
		{
		}

		void IFrameTicked.Tick(float deltaTime)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Where(s => s.enabled).ToList())
			{
				float from = s.time;
				s.time += deltaTime * s.speed;
				float length = Mathf.Max(s.length, 1e-4f);
				WrapMode mode = s.wrapMode == WrapMode.Default ? (wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode) : s.wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
				{
					float to = s.time;
					float lo = from == 0f ? -1f : from;
					while (to > length)
					{
						AnimationEvent.Fire(s.clipValue.eventList, lo, length, gameObject);
						lo = -1f;
						to -= length;
					}
					s.time = to;
					AnimationEvent.Fire(s.clipValue.eventList, lo, to, gameObject);
					continue;
				}
				AnimationEvent.Fire(s.clipValue.eventList, from == 0f ? -1f : from, Mathf.Min(s.time, length), gameObject);
				if (s.time >= length && mode != WrapMode.ClampForever)
				{
					s.enabled = false;
					s.time = 0f;
				}
				else if (s.time >= length)
				{
					s.time = length;
				}
			}
		}

		internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
		{
			Animation a = (Animation)source;
			clip = a.clip;
			playAutomatically = a.playAutomatically;
			wrapMode = a.wrapMode;
			foreach (AnimationState s in a.states) AddClip(s.clipValue, s.name);
		}
	}
}
