// Stand-in for UnityEngine.Random (Unity engine): one seedable generator for the whole game.
namespace UnityEngine
{
	public static class Random
	{
		// A fixed starting seed, so that runs and tests repeat (Unity starts from a seed of its own choosing).
		const int defaultSeed = 12345;

		static int currentSeed = defaultSeed;
		static System.Random generator = new System.Random(defaultSeed);

		/// <summary>The seed last set (Unity 4 API); setting it restarts the sequence.</summary>
		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		/// The sequence a new player starts with.
		internal static void Reset()
		{
			InitState(defaultSeed);
		}

		public static void InitState(int seed)
		{
			currentSeed = seed;
			generator = new System.Random(seed);
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return generator.Next(0, 0x800000) / 8388607f; }
		}

		/// <summary>A float between min and max, both included (the order of the two does not matter).</summary>
		public static float Range(float min, float max)
		{
			float t = value;
			return min + (max - min) * t;
		}

		/// <summary>
		/// An int from min (included) to max (excluded); min when they are equal.
		/// When min is greater than max the result lies in (max, min], as Unity's.
		/// </summary>
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(min + NextLong((long)max - min));
			if (min > max)
				return (int)(min - NextLong((long)min - max));
			return min;
		}

		/// <summary>A random point inside or on a sphere of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); }
		}

		/// <summary>A random point on a sphere of radius 1.</summary>
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float a = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}

		/// <summary>A random point inside or on a circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
			}
		}

		/// <summary>A uniformly random rotation.</summary>
		public static Quaternion rotation
		{
			get
			{
				// Shoemake's uniform random unit quaternion
				float u1 = value;
				float u2 = Range(0f, 2f * Mathf.PI);
				float u3 = Range(0f, 2f * Mathf.PI);
				float s1 = Mathf.Sqrt(1f - u1);
				float s2 = Mathf.Sqrt(u1);
				return new Quaternion(s1 * Mathf.Sin(u2), s1 * Mathf.Cos(u2), s2 * Mathf.Sin(u3), s2 * Mathf.Cos(u3));
			}
		}

		public static Quaternion rotationUniform
		{
			get { return rotation; }
		}

		static long NextLong(long exclusiveMax)
		{
			return generator.NextInt64(exclusiveMax);
		}
	}
}
