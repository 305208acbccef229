/*
 * Callback that reports, as a bool, whether the screen is covered.
 */
namespace LorleMex
{
	public delegate bool CheckScreenCoveringFunction();
}
