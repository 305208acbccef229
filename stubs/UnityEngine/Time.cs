// Stand-in for UnityEngine.Time (Unity engine): the game clock, advanced by the frame loop, never the wall clock.
namespace UnityEngine
{
	public static class Time
	{
		static float levelLoadTime;
		static float smoothDelta = 1f / 60f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Advances only when a frame is advanced, so it stays fixed within a frame, unlike
		/// Unity's, which keeps counting real time.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float unscaledTime { get { return realtimeSinceStartup; } }
		public static float smoothDeltaTime { get { return smoothDelta; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		static Time()
		{
			Reset();
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			fixedTime = 0f;
			fixedDeltaTime = Engine.FixedStep;
			timeScale = 1f;
			frameCount = 0;
			realtimeSinceStartup = 0f;
			levelLoadTime = 0f;
			smoothDelta = 1f / 60f;
		}

		internal static void AdvanceFixed(float step)
		{
			fixedTime += step * timeScale;
			deltaTime = step * timeScale;
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			smoothDelta = smoothDelta * 0.8f + deltaTime * 0.2f;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}
	}
}
