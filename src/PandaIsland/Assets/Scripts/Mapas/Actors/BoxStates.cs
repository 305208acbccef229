/// <summary>
/// Three states, Normal, TouchingWater and Floating, numbered 0 to 2.
/// </summary>
public enum BoxStates
{
	Normal,
	TouchingWater,
	Floating
}
