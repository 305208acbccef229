using UnityEngine;

/// <summary>
/// A button of the game's screens (HUD buttons, crayons): touched when a touch starts on its collider, or a child's,
/// as seen through the camera that draws its layer. It can be shown, hidden, deactivated (seen but not touchable)
/// and hinted; its legacy Animation's "Show", "Hide" and "Hint" clips play when it has them
/// (the Hide clip ends with the event OnHideAnimationFinished).
/// </summary>
public class ButtonBase : MonoBehaviour {

	public delegate void OnButtonTouchedDelegate(ButtonBase button);

	public event OnButtonTouchedDelegate OnButtonTouched;

	public UIButtonType buttonType;

	/// <summary>
	/// Seconds between two hints while the hint is on.
	/// </summary>
	public float hintInterval = 3f;

	public bool isShown { get { return gameObject.activeSelf; } }

	public bool isTouchable {
		get {
			Collider buttonCollider = GetComponentInChildren<Collider>();
			return buttonCollider != null && buttonCollider.enabled;
		}
	}

	void Update() {
		if(Input.GetMouseButtonDown(0) && IsUnderScreenPoint(Input.mousePosition)) {
			Touch();
		}
	}

	/// <summary>
	/// The button is touched (by a finger, or by the back button listening to it).
	/// </summary>
	public void Touch() {
		StopHint();
		if(OnButtonTouched != null) {
			OnButtonTouched(this);
		}
	}

	public void Show() {
		gameObject.SetActive(true);
		SetTouchable(true);
		PlayClip("Show");
	}

	public void Hide(bool instantly) {
		StopHint();
		SetTouchable(false);
		if(instantly || !PlayClip("Hide")) {
			gameObject.SetActive(false);
		}
	}

	private void OnHideAnimationFinished() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Stays on screen but does not take touches any more.
	/// </summary>
	public void Deactivate() {
		StopHint();
		SetTouchable(false);
	}

	/// <summary>
	/// Plays the hint now and every hintInterval seconds, until the button is touched, hidden or deactivated.
	/// </summary>
	public void StartHint() {
		StopHint();
		PlayHint();
		InvokeRepeating("PlayHint", hintInterval, hintInterval);
	}

	public void StopHint() {
		CancelInvoke("PlayHint");
	}

	private void PlayHint() {
		PlayClip("Hint");
	}

	private bool PlayClip(string clipName) {
		Animation buttonAnimation = GetComponent<Animation>();
		return buttonAnimation != null && buttonAnimation.GetClip(clipName) != null && buttonAnimation.Play(clipName);
	}

	private void SetTouchable(bool touchable) {
		foreach(Collider buttonCollider in GetComponentsInChildren<Collider>(true)) {
			buttonCollider.enabled = touchable;
		}
	}

	/// <summary>
	/// True when the nearest collider under the screen point, seen by the camera that draws this button, is this button's.
	/// </summary>
	private bool IsUnderScreenPoint(Vector3 screenPoint) {
		Camera buttonCamera = GetCamera();
		if(buttonCamera == null) {
			return false;
		}

		Ray ray = buttonCamera.ScreenPointToRay(screenPoint);
		bool found = false;
		RaycastHit nearest = new RaycastHit();
		foreach(RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity, buttonCamera.cullingMask)) {
			if(hit.collider.enabled && (!found || hit.distance < nearest.distance)) {
				nearest = hit;
				found = true;
			}
		}
		return found && nearest.collider.transform.IsChildOf(transform);
	}

	/// <summary>
	/// The camera drawn last among those that draw this button's layer.
	/// </summary>
	private Camera GetCamera() {
		Camera buttonCamera = null;
		foreach(Camera aCamera in Camera.allCameras) {
			if((aCamera.cullingMask & (1 << gameObject.layer)) != 0 && (buttonCamera == null || aCamera.depth > buttonCamera.depth)) {
				buttonCamera = aCamera;
			}
		}
		return buttonCamera;
	}
}
