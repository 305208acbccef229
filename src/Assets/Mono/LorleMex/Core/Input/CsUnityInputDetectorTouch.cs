namespace LorleMex
{
	/// <summary>
	/// The framework's name for a touch of the game's input detector.
	/// </summary>
	public class CsUnityInputDetectorTouch : UnityInputDetectorTouch
	{
		public CsUnityInputDetectorTouch(UnityInputDetectorTouch touch) : base(touch.position, touch.worldPosition)
		{
		}
	}
}
