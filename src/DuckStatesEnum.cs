/// <summary>
/// Three states, Walk, Run and Swim, numbered 0, 1 and 2.
/// </summary>
public enum DuckStatesEnum
{
	Walk,
	Run,
	Swim
}
