// Stand-in for LeanTween (third-party tweening asset), old Hashtable API: int-returning move/moveLocal/moveY/moveLocalY/Z,
// move along a bezier path, rotate/rotateLocal/rotateZ, scale, value, cancel/pause/resume; tweens run in game time on a
// hidden "~LeanTween" object. Hashtable keys read: "ease", "delay", "onComplete", "onCompleteTarget", "onCompleteParam",
// "orientToPath", "repeat", "loopType".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	private enum TweenAction { Move, MoveLocal, MoveY, MoveLocalY, MoveLocalZ, MoveCurved, Rotate, RotateLocal, RotateZ, Scale, Value }

	private class Tween
	{
		public int id;
		public GameObject gameObject;
		public Transform trans;
		public TweenAction action;
		public Vector3 from, to, diff;
		public float time, delay, passed;
		public LeanTweenType ease = LeanTweenType.linear;
		public LeanTweenType loopType = LeanTweenType.once;
		public int loopCount;
		public bool initialized, paused, removed;
		public LTBezierPath path;
		public Action<float> onUpdateFloat;
		public Hashtable optional;
	}

	private static readonly List<Tween> tweens = new List<Tween>();
	private static LeanTween runner;
	private static int lastId;

	public static int move(GameObject gameObject, Vector3 to, float time, Hashtable optional = null)
	{
		return Push(gameObject, to, time, TweenAction.Move, optional);
	}

	/// <summary>Moves along a bezier path: groups of 4 points (start, end control, start control, end).</summary>
	public static int move(GameObject gameObject, Vector3[] to, float time, Hashtable optional = null)
	{
		if (to.Length < 4 || to.Length % 4 != 0)
		{
			Debug.LogError("LeanTween - When passing values for a vector path, they must be in sets of four: start, end control, start control, end");
			return -1;
		}
		LTBezierPath path = new LTBezierPath(to);
		if (optional != null && optional["orientToPath"] != null)
		{
			path.orientToPath = !(optional["orientToPath"] is bool) || (bool)optional["orientToPath"];
		}
		return Push(gameObject, new Vector3(1f, 0f, 0f), time, TweenAction.MoveCurved, optional, path);
	}

	public static int moveLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional = null)
	{
		return Push(gameObject, to, time, TweenAction.MoveLocal, optional);
	}

	public static int moveY(GameObject gameObject, float to, float time, Hashtable optional = null)
	{
		return Push(gameObject, new Vector3(to, 0f, 0f), time, TweenAction.MoveY, optional);
	}

	public static int moveLocalY(GameObject gameObject, float to, float time, Hashtable optional = null)
	{
		return Push(gameObject, new Vector3(to, 0f, 0f), time, TweenAction.MoveLocalY, optional);
	}

	public static int moveLocalZ(GameObject gameObject, float to, float time, Hashtable optional = null)
	{
		return Push(gameObject, new Vector3(to, 0f, 0f), time, TweenAction.MoveLocalZ, optional);
	}

	/// <summary>Rotates to world euler angles, each axis the short way round (as LeanTween does).</summary>
	public static int rotate(GameObject gameObject, Vector3 to, float time, Hashtable optional = null)
	{
		return Push(gameObject, to, time, TweenAction.Rotate, optional);
	}

	public static int rotateLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional = null)
	{
		return Push(gameObject, to, time, TweenAction.RotateLocal, optional);
	}

	public static int rotateZ(GameObject gameObject, float to, float time, Hashtable optional = null)
	{
		return Push(gameObject, new Vector3(to, 0f, 0f), time, TweenAction.RotateZ, optional);
	}

	public static int scale(GameObject gameObject, Vector3 to, float time, Hashtable optional = null)
	{
		return Push(gameObject, to, time, TweenAction.Scale, optional);
	}

	/// <summary>Same, with the options as key/value pairs.</summary>
	public static int scale(GameObject gameObject, Vector3 to, float time, object[] optional)
	{
		return Push(gameObject, to, time, TweenAction.Scale, Hash(optional));
	}

	/// <summary>Calls callOnUpdate each frame with a value eased from "from" to "to".</summary>
	public static int value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time, Hashtable optional = null)
	{
		int id = Push(gameObject, new Vector3(to, 0f, 0f), time, TweenAction.Value, optional);
		if (id >= 0)
		{
			Tween tween = tweens[tweens.Count - 1];
			tween.from = new Vector3(from, 0f, 0f);
			tween.onUpdateFloat = callOnUpdate;
		}
		return id;
	}

	/// <summary>Stops every tween of the object, without calling onComplete.</summary>
	public static void cancel(GameObject gameObject)
	{
		foreach (Tween tween in Of(gameObject))
		{
			Remove(tween);
		}
	}

	public static void pause(GameObject gameObject)
	{
		foreach (Tween tween in Of(gameObject))
		{
			tween.paused = true;
		}
	}

	public static void resume(GameObject gameObject)
	{
		foreach (Tween tween in Of(gameObject))
		{
			tween.paused = false;
		}
	}

	private static List<Tween> Of(GameObject gameObject)
	{
		List<Tween> found = new List<Tween>();
		if (gameObject == null)
		{
			return found;
		}
		foreach (Tween tween in tweens)
		{
			if ((object)tween.gameObject == (object)gameObject && !tween.removed)
			{
				found.Add(tween);
			}
		}
		return found;
	}

	private static Hashtable Hash(object[] pairs)
	{
		if (pairs.Length % 2 == 1)
		{
			Debug.LogError("LeanTween - You have attempted to create a Hashtable with an odd number of values.");
			return null;
		}
		Hashtable hash = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			hash.Add(pairs[i] as string, pairs[i + 1]);
		}
		return hash;
	}

	private static int Push(GameObject gameObject, Vector3 to, float time, TweenAction action, Hashtable optional, LTBezierPath path = null)
	{
		if (gameObject == null)
		{
			return -1;
		}
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		Tween tween = new Tween();
		tween.id = ++lastId;
		tween.gameObject = gameObject;
		tween.trans = gameObject.transform;
		tween.action = action;
		tween.to = to;
		tween.time = time;
		tween.path = path;
		tween.optional = optional;
		// Only ease, delay, loopType and repeat are read here, and the onComplete keys when the
		// tween ends. Other LeanTween keys, such as onUpdate, are ignored in this stub, unlike
		// LeanTween, which acts on them.
		if (optional != null)
		{
			if (optional["ease"] is LeanTweenType)
			{
				tween.ease = (LeanTweenType)optional["ease"];
			}
			if (optional["delay"] != null)
			{
				tween.delay = Convert.ToSingle(optional["delay"]);
			}
			if (optional["loopType"] != null)
			{
				tween.loopType = (LeanTweenType)optional["loopType"];
			}
			if (optional["repeat"] != null)
			{
				tween.loopCount = Convert.ToInt32(optional["repeat"]);
				if (tween.loopType == LeanTweenType.once)
				{
					tween.loopType = LeanTweenType.clamp;
				}
			}
		}
		tweens.Add(tween);
		return tween.id;
	}

	private static void Remove(Tween tween)
	{
		tween.removed = true;
		tweens.Remove(tween);
	}

	void Update()
	{
		foreach (Tween tween in tweens.ToArray())
		{
			if (tween.removed)
			{
				continue;
			}
			if (tween.trans == null)
			{
				Remove(tween);
				continue;
			}
			if (tween.paused)
			{
				continue;
			}
			float step = Time.deltaTime;
			if (tween.delay > 0f)
			{
				tween.delay -= step;
				if (tween.delay > 0f)
				{
					continue;
				}
				step = -tween.delay;
				tween.delay = 0f;
			}
			if (!tween.initialized)
			{
				Initialize(tween);
			}
			tween.passed += step;
			bool finished = tween.passed >= tween.time;
			Apply(tween, finished ? 1f : tween.passed / tween.time);
			if (!finished || tween.removed)
			{
				continue;
			}
			if (tween.loopType == LeanTweenType.once || tween.loopCount == 1)
			{
				Remove(tween);
				Complete(tween);
			}
			else
			{
				if (tween.loopCount > 1)
				{
					tween.loopCount--;
				}
				// Every looping type starts over from the start value here, pingPong included,
				// unlike LeanTween, where pingPong runs back and forth.
				tween.passed = 0f;
			}
		}
	}

	/// <summary>Reads the start values when the tween starts (after its delay).</summary>
	private static void Initialize(Tween tween)
	{
		Transform trans = tween.trans;
		switch (tween.action)
		{
			case TweenAction.Move: tween.from = trans.position; break;
			case TweenAction.MoveLocal: tween.from = trans.localPosition; break;
			case TweenAction.MoveY: tween.from.x = trans.position.y; break;
			case TweenAction.MoveLocalY: tween.from.x = trans.localPosition.y; break;
			case TweenAction.MoveLocalZ: tween.from.x = trans.localPosition.z; break;
			case TweenAction.MoveCurved: tween.from = Vector3.zero; break;
			case TweenAction.Scale: tween.from = trans.localScale; break;
			case TweenAction.Rotate:
				tween.from = trans.eulerAngles;
				tween.to = ClosestRot(tween.from, tween.to);
				break;
			case TweenAction.RotateLocal:
				tween.from = trans.localEulerAngles;
				tween.to = ClosestRot(tween.from, tween.to);
				break;
			case TweenAction.RotateZ:
				tween.from.x = trans.eulerAngles.z;
				tween.to.x = ClosestRot(tween.from.x, tween.to.x);
				break;
		}
		tween.diff = tween.to - tween.from;
		tween.initialized = true;
	}

	private static void Apply(Tween tween, float ratio)
	{
		Vector3 value = tween.from + tween.diff * Ease(tween.ease, ratio);
		Transform trans = tween.trans;
		Vector3 v;
		switch (tween.action)
		{
			case TweenAction.Move: trans.position = value; break;
			case TweenAction.MoveLocal: trans.localPosition = value; break;
			case TweenAction.MoveY:
				v = trans.position;
				v.y = value.x;
				trans.position = v;
				break;
			case TweenAction.MoveLocalY:
				v = trans.localPosition;
				v.y = value.x;
				trans.localPosition = v;
				break;
			case TweenAction.MoveLocalZ:
				v = trans.localPosition;
				v.z = value.x;
				trans.localPosition = v;
				break;
			case TweenAction.MoveCurved:
				if (tween.path.orientToPath)
				{
					tween.path.place(trans, value.x);
				}
				else
				{
					trans.position = tween.path.point(value.x);
				}
				break;
			case TweenAction.Rotate: trans.eulerAngles = value; break;
			case TweenAction.RotateLocal: trans.localEulerAngles = value; break;
			case TweenAction.RotateZ:
				v = trans.eulerAngles;
				v.z = value.x;
				trans.eulerAngles = v;
				break;
			case TweenAction.Scale: trans.localScale = value; break;
			case TweenAction.Value:
				if (tween.onUpdateFloat != null)
				{
					tween.onUpdateFloat(value.x);
				}
				break;
		}
	}

	/// <summary>onComplete: a method name sent to onCompleteTarget (else the tweened object), or an Action.</summary>
	private static void Complete(Tween tween)
	{
		Hashtable optional = tween.optional;
		if (optional == null || optional["onComplete"] == null || tween.trans == null)
		{
			return;
		}
		object callback = optional["onComplete"];
		object param = optional["onCompleteParam"];
		string method = callback as string;
		if (method == null)
		{
			if (param != null)
			{
				((Action<object>)callback)(param);
			}
			else
			{
				((Action)callback)();
			}
			return;
		}
		object targetValue = optional["onCompleteTarget"];
		GameObject target = targetValue != null ? targetValue as GameObject : tween.gameObject;
		if (method.Length == 0 || target == null)
		{
			return;
		}
		if (param != null)
		{
			target.SendMessage(method, param);
		}
		else
		{
			target.SendMessage(method);
		}
	}

	/// <summary>The eased fraction (0 at t = 0, 1 at t = 1) for Robert Penner's equations, as LeanTween uses them.</summary>
	private static float Ease(LeanTweenType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return -t * (t - 2f);
			case LeanTweenType.easeInOutQuad:
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * t * t;
				}
				t -= 1f;
				return -0.5f * (t * (t - 2f) - 1f);
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeInOutCubic:
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * t * t * t;
				}
				t -= 2f;
				return 0.5f * (t * t * t + 2f);
			case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
			case LeanTweenType.easeOutBack:
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			case LeanTweenType.easeInOutBack:
				const float s2 = s * 1.525f;
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * (t * t * ((s2 + 1f) * t - s2));
				}
				t -= 2f;
				return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
			case LeanTweenType.easeInBounce: return 1f - BounceOut(1f - t);
			case LeanTweenType.easeOutBounce: return BounceOut(t);
			// Any other type runs linear in this stub, unlike LeanTween, which eases it. This
			// covers easeOutCubic, the sine, quart, expo and elastic eases, and easeInOutBounce.
			default: return t;
		}
	}

	private static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	private static Vector3 ClosestRot(Vector3 from, Vector3 to)
	{
		return new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
	}

	/// <summary>LeanTween's closestRot: "to", or "to" one turn down or up, whichever is nearest "from".</summary>
	private static float ClosestRot(float from, float to)
	{
		float minusWhole = to - 360f;
		float plusWhole = to + 360f;
		float toDiff = Mathf.Abs(to - from);
		float minusDiff = Mathf.Abs(minusWhole - from);
		float plusDiff = Mathf.Abs(plusWhole - from);
		if (toDiff < minusDiff && toDiff < plusDiff)
		{
			return to;
		}
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}
}
