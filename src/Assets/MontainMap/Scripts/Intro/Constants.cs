/// <summary>
/// Named numeric constants of the intro and the map.
/// </summary>
public static class Constants
{
	/// <summary>
	/// Values named after their own numbers; changing one alters every use and leaves its name
	/// wrong, so a new value needs a new constant.
	/// </summary>
	public const float FloatZeroValue = 0f;
	public const float FloatOneValue = 1f;
	public const float FloatTwoValue = 2f;
	public const float FloatTwentyValue = 20f;
	public const float FloatHalf = 0.5f;
	public const float FloatPoint1 = 0.1f;
	public const float FloatPoint01 = 0.01f;
	public const float FloatPoint6 = 0.6f;
	public const float FloatPoint7 = 0.7f;
	public const float FloatPoint8 = 0.8f;
	public const float FloatRotation360 = 360f;
	public const float ConstFloatFour = 4f;
	public const float ConstFloatOnePoint2 = 1.2f;
	/// <summary>
	/// Integer versions of 2 and 4.
	/// </summary>
	public const int ConstInt2 = 2;
	public const int ConstInt4 = 4;
}
