// Stand-in for UnityEngine.Input (Unity engine): the host sets the mouse/touch and key state between frames;
// the game reads it. One finger: the mouse and the first touch are the same pointer.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static Vector3 pointer;
		static Vector3 lastFramePointer;
		static bool held;
		static bool heldLastFrame;
		static bool down;
		static bool up;
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysReleased = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool multiTouchEnabled { get; set; }

		internal static void Reset()
		{
			pointer = lastFramePointer = Vector3.zero;
			held = heldLastFrame = down = up = false;
			keysHeld.Clear();
			keysDown.Clear();
			keysUp.Clear();
			keysPressed.Clear();
			keysReleased.Clear();
			axes.Clear();
		}

		// ---- set by the host ----

		/// Puts the finger (mouse) at a screen point, held down or not; the next frame sees the change.
		public static void SetPointer(Vector2 screenPosition, bool isHeld)
		{
			pointer = new Vector3(screenPosition.x, screenPosition.y, 0f);
			held = isHeld;
		}

		/// A key goes down (it stays held until released).
		public static void PressKey(KeyCode key)
		{
			keysPressed.Add(key);
			keysHeld.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			keysReleased.Add(key);
			keysHeld.Remove(key);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		internal static void BeginFrame()
		{
			down = held && !heldLastFrame;
			up = !held && heldLastFrame;
			heldLastFrame = held;
			keysDown.Clear();
			keysDown.UnionWith(keysPressed);
			keysUp.Clear();
			keysUp.UnionWith(keysReleased);
			keysPressed.Clear();
			keysReleased.Clear();
			lastTouchPosition = lastFramePointer;
			lastFramePointer = pointer;
		}

		static Vector3 lastTouchPosition;

		// ---- read by the game ----

		public static Vector3 mousePosition { get { return pointer; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key) || keysDown.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static bool anyKeyDown { get { return keysDown.Count > 0 || down; } }

		/// An axis the host set, else Unity's default keyboard axes from the held keys, without their smoothing:
		/// Horizontal (Left/A -1, Right/D +1), Vertical (Down/S -1, Up/W +1).
		public static float GetAxis(string axisName)
		{
			float v;
			if (axes.TryGetValue(axisName, out v)) return v;
			if (axisName == "Horizontal") return Held(KeyCode.RightArrow, KeyCode.D) - Held(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") return Held(KeyCode.UpArrow, KeyCode.W) - Held(KeyCode.DownArrow, KeyCode.S);
			return 0f;
		}

		static float Held(KeyCode key, KeyCode other)
		{
			return GetKey(key) || GetKey(other) ? 1f : 0f;
		}

		public static int touchCount { get { return held || up ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			Touch t = new Touch();
			t.fingerId = 0;
			t.position = new Vector2(pointer.x, pointer.y);
			t.deltaPosition = new Vector2(pointer.x - lastTouchPosition.x, pointer.y - lastTouchPosition.y);
			t.deltaTime = Time.deltaTime;
			t.tapCount = 1;
			if (down) t.phase = TouchPhase.Began;
			else if (up) t.phase = TouchPhase.Ended;
			else t.phase = t.deltaPosition.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
			return t;
		}

		public static Touch[] touches
		{
			get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; }
		}
	}
}
