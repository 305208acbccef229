// Stand-in for UnityEngine.Animator (Unity engine, Mecanim): a table of states per layer, each a length, a loop
// flag, its animation events and the state that follows it; transitions on parameters (a transition out of a state is
// also taken when the state is entered with its parameter already at the value). The host fills the table
// (AddState, AddTransition) as the scene's animator controller would. Play/CrossFade/SetTrigger start a state,
// time advances it, its events are sent to the Animator's GameObject, a finished state moves to its next state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float stateLength;
		internal float normalized;
		internal bool looping;

		public int nameHash { get { return Animator.StringToHash(stateName ?? ""); } }
		public int shortNameHash { get { return nameHash; } }
		public float normalizedTime { get { return normalized; } }
		public float length { get { return stateLength; } }
		public bool loop { get { return looping; } }

		public bool IsName(string name)
		{
			return stateName != null && (name == stateName || name.EndsWith("." + stateName));
		}
	}

	/// One state of the stand-in Animator's table.
	public sealed class AnimatorStateEntry
	{
		public readonly string name;
		public readonly float length;
		public readonly bool loop;
		public readonly int layer;
		public string next;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		internal AnimatorStateEntry(string name, float length, bool loop, string next, int layer)
		{
			this.name = name;
			this.length = length;
			this.loop = loop;
			this.next = next;
			this.layer = layer;
		}

		/// An animation event at a time (seconds) into the state.
		public AnimatorStateEntry Event(float time, string functionName, object argument = null)
		{
			events.Add(new AnimationEvent(time, functionName, argument));
			return this;
		}
	}

	public class Animator : Behaviour, IFrameTicked
	{
		class Layer
		{
			public AnimatorStateEntry current;
			public float time;
			public float transitionLeft;
			public float weight = 1f;
		}

		class Transition
		{
			public string parameter;
			public object value;
			public string from;
			public string to;
		}

		static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
		readonly List<AnimatorStateEntry> table = new List<AnimatorStateEntry>();
		readonly List<Transition> transitions = new List<Transition>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
		float speedValue = 1f;
		bool entered;

		/// <summary>
		/// Only stored in this stub, so nothing moves the transform; in Unity, setting it applies
		/// the clips' root motion to the GameObject.
		/// </summary>
		public bool applyRootMotion;

		public float speed
		{
			get { return speedValue; }
			set { speedValue = value; }
		}

		public int layerCount { get { return Math.Max(1, table.Select(s => s.layer).DefaultIfEmpty(0).Max() + 1); } }

		// ---- the table (set by the host's scene builders) ----

		public AnimatorStateEntry AddState(string stateName, float length, bool loop = false, string next = null, int layer = 0)
		{
			AnimatorStateEntry s = new AnimatorStateEntry(stateName, length, loop, next, layer);
			table.Add(s);
			return s;
		}

		/// A transition taken when a trigger is set, or a bool/int/float parameter is set to the value (from any state, or from one).
		public void AddTransition(string parameter, string toState, object value = null, string fromState = null)
		{
			transitions.Add(new Transition { parameter = parameter, value = value, to = toState, from = fromState });
		}

		public IEnumerable<AnimatorStateEntry> States { get { return table; } }

		// ---- playing ----

		Layer GetLayer(int layer)
		{
			Layer l;
			if (!layers.TryGetValue(layer, out l))
			{
				l = new Layer();
				layers[layer] = l;
			}
			return l;
		}

		AnimatorStateEntry Find(string stateName, int layer)
		{
			if (stateName == null) return null;
			string shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
			return table.FirstOrDefault(s => s.name == shortName && (layer < 0 || s.layer == layer));
		}

		void Enter(AnimatorStateEntry s, float normalizedTime, float transition)
		{
			Layer l = GetLayer(s.layer);
			l.current = s;
			l.time = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime * s.length;
			l.transitionLeft = transition;
			Engine.Print("anim", name + " " + s.name);
			if (l.time <= 0f) AnimationEvent.Fire(s.events.Where(e => e.time <= 0f), float.NegativeInfinity, 0f, gameObject);
			// A transition out of this state whose parameter already holds its value is taken at once.
			Transition held = transitions.FirstOrDefault(t => t.from == s.name && t.value != null && parameters.TryGetValue(t.parameter, out object v) && t.value.Equals(v));
			AnimatorStateEntry next = held == null ? null : Find(held.to, s.layer);
			if (next != null) Enter(next, 0f, 0f);
		}

		void EnterDefaults()
		{
			if (entered) return;
			entered = true;
			foreach (IGrouping<int, AnimatorStateEntry> g in table.GroupBy(s => s.layer))
			{
				if (GetLayer(g.Key).current == null) Enter(g.First(), 0f, 0f);
			}
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			CrossFade(stateName, 0f, layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(NameOf(stateNameHash), layer, normalizedTime);
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			CrossFade(stateName, transitionDuration, layer, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			AnimatorStateEntry s = Find(stateName, layer);
			if (s == null)
			{
				Debug.LogWarning("Animator.GotoState: State could not be found (" + name + ": " + stateName + ")");
				return;
			}
			entered = true;
			Enter(s, normalizedTime, transitionDuration * s.length);
		}

		/// <summary>
		/// Does nothing in this stub; in Unity it ends the recorder's playback mode.
		/// </summary>
		public void StopPlayback()
		{
		}

		public bool IsInTransition(int layer)
		{
			return GetLayer(layer).transitionLeft > 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			Layer l = GetLayer(layer);
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (l.current == null) return info;
			info.stateName = l.current.name;
			info.stateLength = l.current.length;
			info.looping = l.current.loop;
			info.normalized = l.current.length <= 0f ? 1f : l.time / l.current.length;
			return info;
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer)
		{
			return IsInTransition(layer) ? GetCurrentAnimatorStateInfo(layer) : new AnimatorStateInfo();
		}

		/// The name of the state playing on a layer (for the host's dump and for tests).
		public string CurrentStateName(int layer = 0)
		{
			Layer l = GetLayer(layer);
			return l.current == null ? null : l.current.name;
		}

		public void SetLayerWeight(int layer, float weight)
		{
			GetLayer(layer).weight = weight;
		}

		public float GetLayerWeight(int layer)
		{
			return GetLayer(layer).weight;
		}

		// ---- parameters ----

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name) h = unchecked(h * 31 + c);
			hashNames[h] = name;
			return h;
		}

		static string NameOf(int hash)
		{
			string n;
			return hashNames.TryGetValue(hash, out n) ? n : hash.ToString();
		}

		/// <summary>
		/// Transitions are checked and taken during this call, before it returns; in Unity they are
		/// checked on the animator's next update. The first transition that matches the value and
		/// the current state wins.
		/// </summary>
		void Set(string parameter, object value)
		{
			parameters[parameter] = value;
			foreach (Transition t in transitions.Where(t => t.parameter == parameter).ToList())
			{
				if (t.value != null && !t.value.Equals(value)) continue;
				AnimatorStateEntry to = Find(t.to, -1);
				if (to == null) continue;
				Layer l = GetLayer(to.layer);
				if (t.from != null && (l.current == null || l.current.name != t.from)) continue;
				if (l.current == to && value is bool) continue;
				entered = true;
				Enter(to, 0f, 0f);
				if (value is TriggerValue) parameters.Remove(parameter);
				return;
			}
		}

		sealed class TriggerValue
		{
		}

		/// <summary>
		/// A trigger that no transition uses but that names a state enters that state at once. In
		/// Unity a trigger only sets a parameter and never plays a state by its name.
		/// </summary>
		public void SetTrigger(string name)
		{
			if (!transitions.Any(t => t.parameter == name) && Find(name, -1) != null)
			{
				entered = true;
				Enter(Find(name, -1), 0f, 0f);
				return;
			}
			Set(name, new TriggerValue());
		}

		public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (v is TriggerValue || (v is bool && (bool)v)); }
		public bool GetBool(int id) { return GetBool(NameOf(id)); }
		public void SetFloat(string name, float value) { Set(name, value); }
		/// <summary>
		/// The damping is ignored in this stub, so the value is set at once; in Unity the value
		/// moves toward it over dampTime using deltaTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { Set(name, value); }
		public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public float GetFloat(int id) { return GetFloat(NameOf(id)); }

		/// The float parameters set so far, by name (for the host's dump).
		public IEnumerable<KeyValuePair<string, float>> FloatParameters { get { return parameters.Where(p => p.Value is float).Select(p => new KeyValuePair<string, float>(p.Key, (float)p.Value)); } }
		public void SetInteger(string name, int value) { Set(name, value); }
		public void SetInteger(int id, int value) { SetInteger(NameOf(id), value); }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public int GetInteger(int id) { return GetInteger(NameOf(id)); }

		// ---- time ----

		void IFrameTicked.Tick(float deltaTime)
		{
			if (!enabled) return;
			EnterDefaults();
			foreach (Layer l in layers.Values.ToList())
			{
				AnimatorStateEntry s = l.current;
				if (s == null) continue;
				float dt = deltaTime * speedValue;
				l.transitionLeft = Mathf.Max(0f, l.transitionLeft - dt);
				float from = l.time;
				l.time += dt;
				float length = Mathf.Max(s.length, 1e-4f);
				if (s.loop)
				{
					float to = l.time;
					int cycles = Mathf.FloorToInt(to / length) - Mathf.FloorToInt(from / length);
					float start = from % length;
					if (cycles == 0) AnimationEvent.Fire(s.events, start, to % length, gameObject);
					else
					{
						AnimationEvent.Fire(s.events, start, length, gameObject);
						for (int i = 1; i < cycles && l.current == s; i++) AnimationEvent.Fire(s.events, float.NegativeInfinity, length, gameObject);
						if (l.current == s) AnimationEvent.Fire(s.events, float.NegativeInfinity, to % length, gameObject);
					}
					continue;
				}
				if (from < length) AnimationEvent.Fire(s.events, from, Mathf.Min(l.time, length), gameObject);
				if (l.current == s && l.time >= length && from < length && s.next != null)
				{
					AnimatorStateEntry next = Find(s.next, s.layer);
					if (next != null) Enter(next, 0f, 0f);
				}
			}
		}

		internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
		{
			Animator a = (Animator)source;
			table.AddRange(a.table);
			transitions.AddRange(a.transitions);
			speedValue = a.speedValue;
			applyRootMotion = a.applyRootMotion;
		}
	}
}
