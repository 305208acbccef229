// Stand-in for iTween (third-party tweening asset): Hash, MoveTo (to a position or along a Catmull-Rom path), RotateTo, Stop;
// each tween is an iTween component on the tweened GameObject, run in game time, as iTween does.
// Keys read (any case): "position", "path", "movetopath", "orienttopath", "rotation", "islocal", "time", "speed", "delay",
// "easetype", "oncomplete", "oncompletetarget", "oncompleteparams".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuad,
		easeOutExpo,
		linear
	}

	private string type;
	private Hashtable args;
	private float time, delay, runningTime;
	private EaseType easeType;
	private bool isLocal, orientToPath, isRunning;
	private Vector3 from, to;
	private Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2)
		{
			hashTable.Add(args[i], args[i + 1]);
		}
		return hashTable;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("rotation", rotation, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	/// <summary>Stops every iTween of the object, without calling oncomplete.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	private static void Launch(GameObject target, Hashtable args, string type)
	{
		Hashtable cleanArgs = new Hashtable();
		foreach (DictionaryEntry entry in args)
		{
			cleanArgs[entry.Key.ToString().ToLower()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = cleanArgs;
		tween.time = cleanArgs.Contains("time") ? Convert.ToSingle(cleanArgs["time"]) : 1f;
		tween.delay = cleanArgs.Contains("delay") ? Convert.ToSingle(cleanArgs["delay"]) : 0f;
		tween.easeType = cleanArgs.Contains("easetype") ? (EaseType)cleanArgs["easetype"] : EaseType.easeOutExpo;
		tween.isLocal = cleanArgs.Contains("islocal") && (bool)cleanArgs["islocal"];
		tween.orientToPath = cleanArgs.Contains("orienttopath") && (bool)cleanArgs["orienttopath"];
	}

	void Update()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
			{
				return;
			}
		}
		if (!isRunning && !TweenStart())
		{
			return;
		}
		runningTime += Time.deltaTime;
		if (runningTime < time)
		{
			Apply(runningTime / time);
			return;
		}
		Apply(1f);
		Dispose();
		CallBack();
	}

	/// <summary>
	/// As iTween: a running tween of the same kind on the object gives way to this one, unless both were given
	/// the same arguments, then this one gives way. Reads the start values.
	/// </summary>
	private bool TweenStart()
	{
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other == this || !other.isRunning || other.type != type)
			{
				continue;
			}
			if (SameArgs(other.args))
			{
				Dispose();
				return false;
			}
			other.Dispose();
		}
		if (type == "move")
		{
			from = isLocal ? transform.localPosition : transform.position;
			if (args["path"] is Vector3[])
			{
				path = PathControlPoints((Vector3[])args["path"]);
			}
			else
			{
				to = (Vector3)args["position"];
			}
		}
		else
		{
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			to = (Vector3)args["rotation"];
			to = new Vector3(Clerp(from.x, to.x), Clerp(from.y, to.y), Clerp(from.z, to.z));
		}
		if (args.Contains("speed"))
		{
			float distance = path != null ? PathLength(path) : Vector3.Distance(from, to);
			time = distance / Convert.ToSingle(args["speed"]);
		}
		isRunning = true;
		return true;
	}

	private bool SameArgs(Hashtable otherArgs)
	{
		if (otherArgs.Count != args.Count)
		{
			return false;
		}
		foreach (DictionaryEntry entry in args)
		{
			if (!otherArgs.Contains(entry.Key) || !Equals(otherArgs[entry.Key], entry.Value))
			{
				return false;
			}
		}
		return true;
	}

	private void Apply(float percentage)
	{
		float eased = percentage >= 1f ? 1f : Ease(percentage);
		if (type == "rotate")
		{
			Quaternion rotation = Quaternion.Euler(from + (to - from) * eased);
			if (isLocal)
			{
				transform.localRotation = rotation;
			}
			else
			{
				transform.rotation = rotation;
			}
			return;
		}
		Vector3 position = path != null ? Interp(path, Mathf.Clamp01(eased)) : from + (to - from) * eased;
		if (isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
		if (path != null && orientToPath)
		{
			Vector3 direction = Interp(path, Mathf.Clamp01(Ease(Mathf.Clamp01(percentage + 0.05f)))) - position;
			if (direction.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.LookRotation(direction);
			}
		}
	}

	private void Dispose()
	{
		isRunning = false;
		enabled = false;
		Destroy(this);
	}

	private void CallBack()
	{
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject target = args.Contains("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
		if (target == null)
		{
			return;
		}
		object param = args["oncompleteparams"];
		if (param != null)
		{
			target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	private float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2f, -10f * t);
			default: return t;
		}
	}

	/// <summary>iTween's clerp: the end angle reached the short way round from start.</summary>
	private static float Clerp(float start, float end)
	{
		if (end - start < -180f)
		{
			return end + 360f;
		}
		if (end - start > 180f)
		{
			return end - 360f;
		}
		return end;
	}

	/// <summary>
	/// As iTween: the path from here if the object is not at its first point (unless "movetopath" is false),
	/// with a mirrored control point added at each end for the Catmull-Rom spline.
	/// </summary>
	private Vector3[] PathControlPoints(Vector3[] supplied)
	{
		bool plotStart = transform.position != supplied[0] && (!args.Contains("movetopath") || (bool)args["movetopath"]);
		int offset = plotStart ? 2 : 1;
		Vector3[] points = new Vector3[supplied.Length + offset + 1];
		if (plotStart)
		{
			points[1] = transform.position;
		}
		Array.Copy(supplied, 0, points, offset, supplied.Length);
		points[0] = points[1] + (points[1] - points[2]);
		int last = points.Length - 1;
		points[last] = points[last - 1] + (points[last - 1] - points[last - 2]);
		return points;
	}

	/// <summary>iTween's CRSpline.Interp: the point at t (0..1) of the Catmull-Rom spline through points[1..n-2].</summary>
	private static Vector3 Interp(Vector3[] points, float t)
	{
		int sections = points.Length - 3;
		int current = Math.Min((int)Math.Floor(t * sections), sections - 1);
		float u = t * sections - current;
		Vector3 a = points[current];
		Vector3 b = points[current + 1];
		Vector3 c = points[current + 2];
		Vector3 d = points[current + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	private static float PathLength(Vector3[] points)
	{
		float length = 0f;
		Vector3 previous = Interp(points, 0f);
		int steps = (points.Length - 2) * 20;
		for (int i = 1; i <= steps; i++)
		{
			Vector3 current = Interp(points, (float)i / steps);
			length += Vector3.Distance(previous, current);
			previous = current;
		}
		return length;
	}
}
