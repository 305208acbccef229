// Stand-in for the Unity player loop (Unity engine): not a Unity class. It holds the live objects, runs the life
// cycle in Unity's order (Awake/OnEnable, Start, FixedUpdate + physics, Update, coroutines, Invoke, animation,
// LateUpdate, OnGUI, end of frame, destroys, level loads) and prints what the stand-in cannot show as `[t] kind: text`.
// The host drives it: it registers scene builders and prefabs, sets the input and calls Step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// Engine parts that advance once a frame after the scripts' Update (animation, audio, particles).
	internal interface IFrameTicked
	{
		void Tick(float deltaTime);
	}

	public static class Engine
	{
		public const float FixedStep = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Object> pendingAwake = new List<Object>();
		static readonly List<string> printed = new List<string>();
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingAdditive = new List<KeyValuePair<string, AsyncOperation>>();
		static int building;
		static string pendingLevel;
		static float fixedAccumulator;

		/// Where the printed lines go (the console by default).
		public static TextWriter Output = Console.Out;

		/// Every line printed so far, without the time stamp prefix removed.
		public static IReadOnlyList<string> Lines { get { return printed; } }

		public static bool QuitRequested { get; private set; }

		public static string LoadedLevelName { get; private set; }

		/// Forgets every object, scene, prefab and printed line, and resets the clock and the input.
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear();
			resources.Clear();
			pendingDestroys.Clear();
			pendingAwake.Clear();
			pendingAdditive.Clear();
			printed.Clear();
			building = 0;
			pendingLevel = null;
			fixedAccumulator = 0f;
			QuitRequested = false;
			LoadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Random.Reset();
			NavMesh.Clear();
			GUI.Reset();
		}

		public static void RegisterScene(string name, Action builder)
		{
			sceneBuilders[name] = builder;
		}

		public static bool HasScene(string name)
		{
			return sceneBuilders.ContainsKey(name);
		}

		/// A prefab or asset that Resources.Load(path) returns. Prefabs are kept out of the scene (no frames, never unloaded).
		public static void RegisterResource(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				go.keepOnLoad = true;
				objects.Remove(go);
			}
			resources[path] = asset;
		}

		internal static Object FindResource(string path)
		{
			Object asset;
			return resources.TryGetValue(path, out asset) ? asset : null;
		}

		public static void Print(string kind, string text)
		{
			string line = "[" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + kind + ": " + text;
			printed.Add(line);
			if (Output != null) Output.WriteLine(line);
		}

		internal static void ReportException(Exception e)
		{
			string where = e.StackTrace == null ? "" : " at " + e.StackTrace.Split('\n')[0].Trim();
			Print("error", e.GetType().Name + ": " + e.Message + where);
		}

		internal static void RequestQuit()
		{
			QuitRequested = true;
		}

		/// Builds a scene as Unity loads one: objects are created and their fields set, then Awake/OnEnable run.
		public static void Build(Action builder)
		{
			building++;
			try
			{
				builder();
			}
			finally
			{
				building--;
			}
			if (building == 0) FlushAwake();
		}

		/// Loads a scene now, outside a frame (the host's first scene).
		public static void LoadScene(string name)
		{
			LoadLevelNow(name, false);
		}

		internal static void RequestLevel(string name)
		{
			pendingLevel = name;
		}

		internal static AsyncOperation RequestAdditive(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingAdditive.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		static void LoadLevelNow(string name, bool additive)
		{
			Print("scene", additive ? name + " (additive)" : name);
			Action builder;
			if (!sceneBuilders.TryGetValue(name, out builder))
			{
				Print("error", "Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
				pendingDestroys.RemoveAll(p => !p.Key);
				LoadedLevelName = name;
				Time.LevelLoaded();
				NavMesh.Clear();
			}
			Build(builder);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		/// Every live GameObject, active or not, in creation order (for the host's lookups and dump).
		public static IEnumerable<GameObject> Objects { get { return AllGameObjects(); } }

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			return objects.Where(g => !g.destroyed).ToList();
		}

		internal static Type FindType(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// ---- life cycle ----

		/// Runs Awake and OnEnable of what was just created or added (deferred while a scene is being built).
		internal static void Awaken(Object o)
		{
			pendingAwake.Add(o);
			if (building == 0) FlushAwake();
		}

		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Object o = pendingAwake[0];
				pendingAwake.RemoveAt(0);
				if (!o) continue;
				GameObject go = o as GameObject;
				if (go != null)
				{
					if (go.transform.parent == null || !pendingAwake.Contains(go.transform.root.gameObject)) WakeTree(go);
				}
				else
				{
					WakeComponent((Component)o);
				}
			}
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList()) WakeComponent(c);
			foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
		}

		static void WakeComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Messages.Call(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed) Messages.Call(mb, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (building > 0 && active)
			{
				pendingAwake.Add(go);
				return;
			}
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (active)
				{
					if (!mb.awoken) WakeComponent(mb);
					else if (mb.enabled) Messages.Call(mb, "OnEnable", null);
				}
				else
				{
					if (mb.awoken && mb.enabled) Messages.Call(mb, "OnDisable", null);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			Messages.Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void ScheduleDestroy(Object o, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				// as Unity: every OnDestroy of the object still finds its sibling components
				foreach (Component c in go.components.ToList()) DestroyComponent(c, false);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.SetParentRaw(null);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					DestroyNow(comp.gameObject);
					return;
				}
				DestroyComponent(comp);
				comp.gameObject.RemoveComponent(comp);
				return;
			}
			o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool markDestroyed = true)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnDisable", null);
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				Messages.Call(mb, "OnDestroy", null);
			}
			if (markDestroyed) c.destroyed = true;
		}

		// ---- the frame ----

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			foreach (GameObject go in objects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.awoken && go.activeInHierarchy) yield return mb;
				}
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.started || !mb.enabled) continue;
				mb.started = true;
				Messages.Call(mb, "Start", null);
			}
		}

		static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.started && mb.enabled && !mb.destroyed) Messages.Call(mb, message, null);
			}
		}

		static void RunCoroutines(Phase phase)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				foreach (Coroutine c in mb.coroutines.ToList())
				{
					if (c.Ready(phase)) c.Advance();
				}
			}
		}

		/// Sends a message to every active script, as the player does for OnApplicationPause/OnApplicationQuit.
		public static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour mb in LiveBehaviours()) Messages.Call(mb, message, value);
		}

		/// One frame of deltaTime seconds of game time.
		public static void Step(float deltaTime)
		{
			Input.BeginFrame();
			fixedAccumulator += deltaTime;
			while (fixedAccumulator >= FixedStep - 1e-6f)
			{
				fixedAccumulator -= FixedStep;
				Time.AdvanceFixed(FixedStep);
				RunStarts();
				RunMessage("FixedUpdate");
				Physics.Simulate(FixedStep);
				RunCoroutines(Phase.FixedUpdate);
			}
			Time.Advance(deltaTime);
			RunStarts();
			RunMessage("Update");
			RunCoroutines(Phase.Update);
			foreach (MonoBehaviour mb in LiveBehaviours()) mb.RunInvocations();
			foreach (GameObject go in objects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToList())
				{
					IFrameTicked ticked = c as IFrameTicked;
					if (ticked != null && !c.destroyed) ticked.Tick(Time.deltaTime);
				}
			}
			RunMessage("LateUpdate");
			RunMessage("OnGUI");
			RunCoroutines(Phase.EndOfFrame);
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroys.Where(p => p.Value <= Time.time + 1e-5f).ToList())
			{
				pendingDestroys.Remove(p);
				DestroyNow(p.Key);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level, false);
			}
			foreach (KeyValuePair<string, AsyncOperation> p in pendingAdditive.ToList())
			{
				pendingAdditive.Remove(p);
				LoadLevelNow(p.Key, true);
				p.Value.done = true;
			}
		}
	}
}
