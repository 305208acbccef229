using UnityEngine;

/// <summary>
/// The map's HUD: the ToPostOffice button, one AnimalHeadButton per animal (shown for the animals that have mail
/// in the bag; touching one selects it and deselects the others), the squirrel icon and hints. Scripts hear every
/// touched button through OnButtonTouched. ToPostOffice loads the post office. The device's back button (Escape)
/// touches the button the map listens to, when it is on screen.
/// </summary>
public class InGameUIMap : MonoBehaviour {

	public static InGameUIMap inGameUIMap { get; private set; }

	public event ButtonBase.OnButtonTouchedDelegate OnButtonTouched;

	public Camera uiCamera;
	public GameObject squirrelIcon;

	private ButtonBase[] buttons;

	private UIButtonType backButtonType = UIButtonType.None;

	void Awake() {
		if(inGameUIMap == null) {
			inGameUIMap = this;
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
		if(inGameUIMap == this) {
			inGameUIMap = null;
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

	public void ListenToBackButton(UIButtonType buttonType) {
		backButtonType = buttonType;
	}

	public void UnlistenBackButton(UIButtonType buttonType) {
		if(backButtonType == buttonType) {
			backButtonType = UIButtonType.None;
		}
	}

	public void ShowBackPostOfficeHint() {
		ButtonBase button = GetButton(UIButtonType.ToPostOffice);
		if(button != null) {
			button.StartHint();
		}
	}

	public void ShowSquirrel() {
		if(squirrelIcon != null) {
			squirrelIcon.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the head of each animal that has mail in the bag, hides the others.
	/// </summary>
	public void UpdateHeadPanelUI() {
		foreach(ButtonBase button in buttons) {
			AnimalHeadButton head = button as AnimalHeadButton;
			if(head == null) {
				continue;
			}
			if(Bag.bag != null && Bag.bag.ContainDeliverableFor(head.GetAnimalType())) {
				head.Show();
			} else {
				head.selected = false;
				head.Hide(true);
			}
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
		AnimalHeadButton touchedHead = button as AnimalHeadButton;
		if(touchedHead != null) {
			touchedHead.selected = !touchedHead.selected;
			foreach(ButtonBase other in buttons) {
				AnimalHeadButton head = other as AnimalHeadButton;
				if(head != null && head != touchedHead) {
					head.selected = false;
				}
			}
		}

		if(OnButtonTouched != null) {
			OnButtonTouched(button);
		}

		if(button.buttonType == UIButtonType.ToPostOffice) {
			PostmanLoader.LoadLevel(PostmanLoader.LevelType.PostOfficeLevel);
		}
	}
}
