/// <summary>
/// Four states, Idle, Fly, Return and Empty, numbered 0 to 3.
/// </summary>
public enum FleeingBirdStates
{
	Idle,
	Fly,
	Return,
	Empty
}
