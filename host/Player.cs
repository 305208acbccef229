using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	/// Does the Unity player's part: loads the first scene, runs frames of 1/60 s and feeds the input script's
	/// touches and keys.
	public class Player
	{
		public const float FrameTime = 1f / 60f;
		bool held;

		/// A fresh start of the game, as a new process would be: no objects, and the game's static state as loaded.
		public Player()
		{
			Engine.Reset();
			ResetGameStatics();
			SceneRegistry.RegisterAll();
			RegisterResourceFiles();
			ApplyDeploymentPlatformSetting();
		}

		/// The game's Resources data files, each a TextAsset by its path without the extension.
		static void RegisterResourceFiles()
		{
			string root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!System.IO.Directory.Exists(root)) return;
			foreach (string file in System.IO.Directory.GetFiles(root, "*", System.IO.SearchOption.AllDirectories))
			{
				string path = System.IO.Path.ChangeExtension(System.IO.Path.GetRelativePath(root, file), null).Replace('\\', '/');
				Engine.RegisterResource(path, new TextAsset(System.IO.File.ReadAllText(file)) { name = System.IO.Path.GetFileNameWithoutExtension(file) });
			}
		}

		/// The POSTMAN_DEPLOYMENT_PLATFORM setting: the version file then names that store on its Platform line, as a
		/// build for that store would.
		static void ApplyDeploymentPlatformSetting()
		{
			string platform = Environment.GetEnvironmentVariable("POSTMAN_DEPLOYMENT_PLATFORM");
			TextAsset version = Resources.Load("version") as TextAsset;
			if (string.IsNullOrEmpty(platform) || version == null) return;
			List<string> lines = version.text.Split('\n').ToList();
			while (lines.Count <= (int)VersionFileParams.Platform) lines.Add("");
			lines[(int)VersionFileParams.Platform] = platform;
			Engine.RegisterResource("version", new TextAsset(string.Join("\n", lines)) { name = version.name });
		}

		static List<KeyValuePair<FieldInfo, object>> initialStatics;

		/// Puts every static field of the game back to its value as loaded (the first time: records those values).
		static void ResetGameStatics()
		{
			if (initialStatics == null)
			{
				initialStatics = new List<KeyValuePair<FieldInfo, object>>();
				foreach (Type type in typeof(SoundManager).Assembly.GetTypes())
				{
					if (type.ContainsGenericParameters) continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
					}
				}
			}
			foreach (KeyValuePair<FieldInfo, object> p in initialStatics) p.Key.SetValue(null, Copy(p.Value));
		}

		/// A fresh copy of a collection (what a static initializer would build again); other values as they are.
		static object Copy(object value)
		{
			Array array = value as Array;
			if (array != null) return array.Clone();
			if (value is System.Collections.ICollection)
			{
				Type t = value.GetType();
				foreach (ConstructorInfo c in t.GetConstructors())
				{
					ParameterInfo[] ps = c.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(t)) return c.Invoke(new[] { value });
				}
			}
			return value;
		}

		/// Loads the first scene; false when no builder has that name.
		public bool Start(string scene)
		{
			if (!Engine.HasScene(scene)) return false;
			Engine.LoadScene(scene);
			return true;
		}

		public bool Quit { get { return Engine.QuitRequested; } }

		public void Frame()
		{
			if (!Quit) Engine.Step(FrameTime);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count && !Quit; i++) Frame();
		}

		public void Wait(float seconds)
		{
			Frames(Mathf.RoundToInt(seconds / FrameTime));
		}

		public void RunScript(IEnumerable<string> lines)
		{
			foreach (string raw in lines)
			{
				if (Quit) return;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Run(line);
			}
		}

		/// One input-script command.
		public void Run(string line)
		{
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			Engine.Print("input", line);
			switch (a[0])
			{
				case "wait":
					Wait(F(a[1]));
					break;
				case "tap":
					Press(Point(a, 1));
					Release();
					break;
				case "press":
					Press(Point(a, 1));
					break;
				case "move":
					Move(new Vector2(F(a[1]), F(a[2])));
					break;
				case "release":
					Release();
					break;
				case "drag":
					Drag(Point(a, 1), new Vector2(F(a[2]), F(a[3])), F(a[4]));
					break;
				case "key":
					Key(KeyOf(a[1]));
					break;
				case "keydown":
					Input.PressKey(KeyOf(a[1]));
					Frame();
					break;
				case "keyup":
					Input.ReleaseKey(KeyOf(a[1]));
					Frame();
					break;
				case "event":
					GameObject target = Find(a[1]);
					if (target == null) Engine.Print("error", "no object " + a[1]);
					else target.SendMessage(a[2], EventArgument(target, a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null), SendMessageOptions.DontRequireReceiver);
					Frame();
					break;
				case "dump":
					Console.Write(Dump(a.Length > 1 ? string.Join(" ", a.Skip(1)) : null));
					break;
				case "load":
					Application.LoadLevel(a[1]);
					Frame();
					break;
				case "pause":
					Pause();
					break;
				default:
					Engine.Print("error", "unknown command: " + line);
					break;
			}
		}

		static KeyCode KeyOf(string name)
		{
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		Vector2 Point(string[] a, int index)
		{
			float x;
			if (a.Length > index + 1 && float.TryParse(a[index], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && a[0] != "drag")
			{
				return new Vector2(x, F(a[index + 1]));
			}
			return ScreenPointOf(a[index]);
		}

		public void Press(Vector2 point)
		{
			held = true;
			Input.SetPointer(point, true);
			Frame();
		}

		public void Move(Vector2 point)
		{
			Input.SetPointer(point, held);
			Frame();
		}

		public void Release()
		{
			held = false;
			Input.SetPointer(Input.mousePosition, false);
			Frame();
		}

		public void Drag(Vector2 from, Vector2 delta, float seconds)
		{
			Press(from);
			int frames = Math.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 1; i <= frames; i++) Move(from + delta * ((float)i / frames));
			Release();
		}

		public void Tap(string name)
		{
			Press(ScreenPointOf(name));
			Release();
		}

		/// The app goes to the background and comes back, as on a device: every script gets OnApplicationPause(true),
		/// then OnApplicationPause(false), then a frame runs.
		public void Pause()
		{
			Engine.SendToAll("OnApplicationPause", true);
			Engine.SendToAll("OnApplicationPause", false);
			Frame();
		}

		public void Key(KeyCode key)
		{
			Input.PressKey(key);
			Frame();
			Input.ReleaseKey(key);
			Frame();
		}

		/// An event's argument: the named object (or its component) when the method takes an object, else the text.
		static object EventArgument(GameObject target, string method, string text)
		{
			foreach (Component c in target.GetComponents<Component>())
			{
				MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(i => i.Name == method && i.GetParameters().Length == 1);
				Type p = m == null ? null : m.GetParameters()[0].ParameterType;
				GameObject named = text != null && (p == typeof(GameObject) || typeof(Component).IsAssignableFrom(p)) ? Find(text) : null;
				if (named != null) return p == typeof(GameObject) ? named : named.GetComponent(p);
			}
			return text;
		}

		/// A GameObject by name or by the end of its path ("Parent/Child"), active or not.
		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && PathOf(g).EndsWith(name) && (PathOf(g) == name || PathOf(g).EndsWith("/" + name)))
				?? Engine.Objects.FirstOrDefault(g => PathOf(g) == name || PathOf(g).EndsWith("/" + name));
		}

		static string PathOf(GameObject g)
		{
			return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
		}

		/// Where a named object is on the screen: its collider's centre (else its position) seen by Camera.main, or,
		/// when Camera.main does not draw the object's layer (a HUD's), by the last drawn camera that does.
		public static Vector2 ScreenPointOf(string name)
		{
			GameObject go = Find(name);
			if (go == null) throw new ArgumentException("no object named " + name);
			Collider c = go.GetComponent<Collider>();
			Vector3 world = c != null ? c.bounds.center : go.transform.position;
			Camera cam = CameraDrawing(go.layer);
			if (cam == null) throw new InvalidOperationException("no main camera to see " + name);
			Vector3 p = cam.WorldToScreenPoint(world);
			return new Vector2(p.x, p.y);
		}

		static Camera CameraDrawing(int layer)
		{
			Camera main = Camera.main;
			if (main == null || (main.cullingMask & (1 << layer)) != 0) return main;
			return Camera.allCameras.Where(cam => (cam.cullingMask & (1 << layer)) != 0).OrderByDescending(cam => cam.depth).FirstOrDefault() ?? main;
		}

		/// The hierarchy under a named object (or the whole scene): name, active, position, components, animator states,
		/// with their float parameters, TextMesh texts and renderers turned off.
		public static string Dump(string name)
		{
			StringBuilder sb = new StringBuilder();
			IEnumerable<GameObject> roots = name == null
				? Engine.Objects.Where(g => g.transform.parent == null)
				: new[] { Find(name) }.Where(g => g != null);
			foreach (GameObject g in roots) Dump(g, 0, sb);
			return sb.ToString();
		}

		static void Dump(GameObject g, int depth, StringBuilder sb)
		{
			Vector3 p = g.transform.position;
			sb.Append(new string(' ', depth * 2)).Append(g.name).Append(g.activeSelf ? "" : " (inactive)")
				.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
			List<string> parts = new List<string>();
			foreach (Component c in g.GetComponents<Component>())
			{
				if (c is Transform) continue;
				Animator an = c as Animator;
				TextMesh text = c as TextMesh;
				Renderer r = c as Renderer;
				Rigidbody body = c as Rigidbody;
				if (an != null && an.CurrentStateName() != null) parts.Add("Animator[" + an.CurrentStateName() + string.Concat(an.FloatParameters.Select(f => string.Format(CultureInfo.InvariantCulture, " {0} {1:0.##}", f.Key, f.Value))) + "]");
				else if (body != null) parts.Add(string.Format(CultureInfo.InvariantCulture, "Rigidbody[speed {0:0.##}]", body.velocity.magnitude));
				else if (text != null) parts.Add("TextMesh[\"" + text.text + "\"]");
				else if (r != null && !r.enabled || c is Behaviour && !((Behaviour)c).enabled || c is Collider && !((Collider)c).enabled) parts.Add(c.GetType().Name + "(off)");
				else parts.Add(c.GetType().Name);
			}
			if (parts.Count > 0) sb.Append(" [").Append(string.Join(", ", parts)).Append("]");
			sb.AppendLine();
			foreach (Transform child in g.transform) Dump(child.gameObject, depth + 1, sb);
		}
	}
}
