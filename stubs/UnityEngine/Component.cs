// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): the component model, enabled
// state, coroutines (StartCoroutine/StopCoroutine by name), the Invoke family, and messages found by name on the
// most derived type, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives each component its owning GameObject and forwards lookups, tags and messages to it;
	/// Behaviour's enabled setter tells Engine only of real changes, and MonoBehaviour keeps
	/// coroutine and pending-invoke lists. Messages resolves a name by reflection on the type and
	/// its bases below MonoBehaviour, takes the overload with fewest parameters (at most one), and
	/// caches answers, misses included. A null argument for a value-type parameter becomes its
	/// default, and a mismatched IConvertible is converted unless the parameter is an enum; an
	/// enumerator result starts a coroutine on an active object. RunInvocations fires due invokes
	/// in due order, rescheduling repeats and removing the rest.
	/// </summary>
	public class Component : Object
	{
		GameObject owner;

		internal void Attach(GameObject go)
		{
			owner = go;
		}

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string t)
		{
			return owner.tag == t;
		}

		/// The state Instantiate copies into a clone: engine components copy their own state, scripts their serialized fields.
		internal virtual void CopyStateFrom(Component source, Func<Object, Object> remap)
		{
			CopySerializedFields(source, this, remap, typeof(Component));
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return owner.GetComponentsInParent<T>(); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage(methodName, value, options); }

		// Unity 4 shortcuts
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
		public ConstantForce constantForce { get { return owner.constantForce; } }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; }
		}

		internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyStateFrom(source, remap);
			enabledValue = ((Behaviour)source).enabledValue;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Invocation> invocations = new List<Invocation>();

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.Find(GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = method.Invoke(this, args) as IEnumerator;
			return routine == null ? null : StartCoroutineNamed(routine, methodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.Where(c => c.routine == routine).ToList()) c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList()) c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Invocation(methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation(methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invocations.RemoveAll(i => i.methodName == methodName);
		}

		public bool IsInvoking()
		{
			return invocations.Count > 0;
		}

		public bool IsInvoking(string methodName)
		{
			return invocations.Any(i => i.methodName == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		internal void RunInvocations()
		{
			foreach (Invocation i in invocations.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList())
			{
				if (destroyed || !invocations.Contains(i)) continue;
				if (i.repeat > 0f) i.due += i.repeat; else invocations.Remove(i);
				Messages.Call(this, i.methodName, null);
			}
		}
	}

	internal class Invocation
	{
		public readonly string methodName;
		public float due;
		public readonly float repeat;

		public Invocation(string methodName, float due, float repeat)
		{
			this.methodName = methodName;
			this.due = due;
			this.repeat = repeat;
		}
	}

	/// Finds and calls messages by name on the most derived type, private ones included.
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		public static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy(m => m.GetParameters().Length)
					.FirstOrDefault();
				if (found != null) break;
			}
			cache[key] = found;
			return found;
		}

		/// Calls the method if the behaviour has it; true when it was there.
		public static bool Call(MonoBehaviour target, string name, object value)
		{
			MethodInfo method = Find(target.GetType(), name);
			if (method == null) return false;
			Invoke(target, method, value);
			return true;
		}

		public static void Invoke(MonoBehaviour target, MethodInfo method, object value)
		{
			ParameterInfo[] ps = method.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object arg = value;
				if (arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
				else if (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(ps[0].ParameterType) && !ps[0].ParameterType.IsEnum)
				{
					arg = Convert.ChangeType(arg, ps[0].ParameterType);
				}
				args = new[] { arg };
			}
			try
			{
				object result = method.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Engine.ReportException(e.InnerException);
			}
		}

		public static bool Send(GameObject go, string name, object value, bool includeDisabled)
		{
			bool received = false;
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (!includeDisabled && !mb.enabled) continue;
				received |= Call(mb, name, value);
			}
			return received;
		}
	}
}
