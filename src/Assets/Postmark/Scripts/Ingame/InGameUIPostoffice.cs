using UnityEngine;

/// <summary>
/// The post office's HUD: its buttons (ButtonBase children: ToIntro, ToMap, BackPOMainScene, Next) are shown, hidden,
/// deactivated and hinted by the scenes, which hear every touched button through OnButtonTouched.
/// The HUD itself leaves for the intro (ToIntro) or the map (ToMap), and goes back to the counter (BackPOMainScene).
/// The device's back button (Escape) touches the button the current scene listens to, when it is on screen.
/// </summary>
public class InGameUIPostoffice : MonoBehaviour {

	public static InGameUIPostoffice inGameUIPostoffice { get; private set; }

	public event ButtonBase.OnButtonTouchedDelegate OnButtonTouched;

	private ButtonBase[] buttons;

	private UIButtonType backButtonType = UIButtonType.None;

	void Awake() {
		if(inGameUIPostoffice == null) {
			inGameUIPostoffice = this;
		} else {
			Destroy(gameObject);
			return;
		}

		buttons = GetComponentsInChildren<ButtonBase>(true);
		foreach(ButtonBase button in buttons) {
			button.OnButtonTouched += HandleOnButtonTouched;
		}
	}

	void OnDestroy() {
		if(inGameUIPostoffice == this) {
			inGameUIPostoffice = null;
		}
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			ButtonBase backButton = GetButton(backButtonType);
			if(backButton != null && backButton.isShown && backButton.isTouchable) {
				backButton.Touch();
			}
		}
	}

	public void ShowButton(UIButtonType buttonType) {
		ButtonBase button = GetButton(buttonType);
		if(button != null) {
			button.Show();
		}
	}

	public void HideButton(UIButtonType buttonType, bool instantly) {
		ButtonBase button = GetButton(buttonType);
		if(button != null) {
			button.Hide(instantly);
		}
	}

	public void HideEveryButton(bool instantly) {
		foreach(ButtonBase button in buttons) {
			button.Hide(instantly);
		}
	}

	/// <summary>
	/// The button stays on screen but does not take touches any more.
	/// </summary>
	public void DeactivateButton(UIButtonType buttonType) {
		ButtonBase button = GetButton(buttonType);
		if(button != null) {
			button.Deactivate();
		}
	}

	/// <summary>
	/// The back button touches this button from now on.
	/// </summary>
	public void ListenToBackButton(UIButtonType buttonType) {
		backButtonType = buttonType;
	}

	public void ShowNextButtonHint() {
		ButtonBase button = GetButton(UIButtonType.Next);
		if(button != null) {
			button.StartHint();
		}
	}

	private ButtonBase GetButton(UIButtonType buttonType) {
		foreach(ButtonBase button in buttons) {
			if(button.buttonType == buttonType) {
				return button;
			}
		}
		return null;
	}

	private void HandleOnButtonTouched(ButtonBase button) {
		if(OnButtonTouched != null) {
			OnButtonTouched(button);
		}

		switch(button.buttonType) {
			case UIButtonType.ToIntro:
				LeavePostoffice(PostmanLoader.LevelType.Intro);
				break;
			case UIButtonType.ToMap:
				LeavePostoffice(PostmanLoader.LevelType.MapLevel);
				break;
			case UIButtonType.BackPOMainScene:
				BackToPostofficeMainScene();
				break;
			default:
				break;
		}
	}

	private void LeavePostoffice(PostmanLoader.LevelType levelType) {
		DeactivateButton(UIButtonType.ToIntro);
		DeactivateButton(UIButtonType.ToMap);
		PostmanLoader.LoadLevel(levelType);
	}

	/// <summary>
	/// Leaves the current station (ResetScene) and goes back to the counter.
	/// </summary>
	private void BackToPostofficeMainScene() {
		HideButton(UIButtonType.BackPOMainScene, true);
		HideButton(UIButtonType.Next, true);

		SceneStepManager manager = SceneStepManager.sceneStepManager;
		if(manager.currentScene != null) {
			manager.currentScene.ResetScene();
		}
		manager.GoToScene(SceneType.PostofficeScene, TransitionType.Gradually, 1f);
	}
}
