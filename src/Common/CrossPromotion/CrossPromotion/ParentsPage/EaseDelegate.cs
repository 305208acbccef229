/*
 * Easing function in (time, start, change, duration) form, returning the eased value.
 */
namespace LorleMex
{
	public delegate double EaseDelegate(double t, double b, double c, double d);
}
