using UnityEngine;

namespace LorleMex
{
	/// <summary>
	/// Tells its handlers when the back button (Escape) is pressed.
	/// </summary>
	public class CsBackButtonListener : MonoBehaviour
	{
		public delegate void CsBackHandler(CsBackButtonListener backButtonListener);
		public event CsBackHandler OnBackButtonTouched;

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && OnBackButtonTouched != null)
			{
				OnBackButtonTouched(this);
			}
		}
	}
}
