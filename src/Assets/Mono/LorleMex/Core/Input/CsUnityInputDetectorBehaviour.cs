namespace LorleMex
{
	/// <summary>
	/// The framework's touch detector: the game's UnityInputDetectorBehaviour, with the framework's touch type.
	/// </summary>
	public class CsUnityInputDetectorBehaviour : UnityInputDetectorBehaviour
	{
		public delegate void CsTouchHandler(CsUnityInputDetectorTouch touch);
		public new event CsTouchHandler OnTouch;
		public new event CsTouchHandler OnTouchRelease;

		private void Awake()
		{
			base.OnTouch += touch => Forward(OnTouch, touch);
			base.OnTouchRelease += touch => Forward(OnTouchRelease, touch);
		}

		private static void Forward(CsTouchHandler handler, UnityInputDetectorTouch touch)
		{
			if (handler != null)
			{
				handler(new CsUnityInputDetectorTouch(touch));
			}
		}
	}
}
