using UnityEngine;

/// <summary>
/// Tells its handlers when the back button (Escape) is pressed, unless a cross-promotion dialog covers the
/// screen: the dialog takes the back button then, as it takes the touches.
/// </summary>
public class BackButtonListener : MonoBehaviour
{
	public delegate void BackButtonHandler();
	public event BackButtonHandler OnBackButtonTouched;

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !CsMainScreenOverlay.IsScreenCovering() && OnBackButtonTouched != null)
		{
			OnBackButtonTouched();
		}
	}
}
