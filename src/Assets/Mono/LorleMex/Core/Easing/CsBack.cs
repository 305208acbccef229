namespace LorleMex
{
	/// <summary>
	/// Back easing (overshoots): t time, b start, c change, d duration.
	/// </summary>
	class CsBack : Ease
	{
		private const double Overshoot = 1.70158;

		public static double EaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t * ((Overshoot + 1) * t - Overshoot) + b;
		}

		public static double EaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * (t * t * ((Overshoot + 1) * t + Overshoot) + 1) + b;
		}
	}
}
