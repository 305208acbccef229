namespace LorleMex
{
	/// <summary>
	/// Cubic easing: t time, b start, c change, d duration.
	/// </summary>
	class CsCubic : Ease
	{
		public static double EaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t * t + b;
		}

		public static double EaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * (t * t * t + 1) + b;
		}
	}
}
