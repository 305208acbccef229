/*
 * Swings a door open and shut with LeanTween rotation tweens, plays fence and looping duck sounds,
 * and raises OnDoorOpen or OnDoorClose when the matching tween completes. The first OpenDoor call
 * records the door's current world angles as the closed pose, so CloseDoor returns to that pose.
 * Completion is routed by method name on this GameObject. ResetDoors bypasses the tweens and snaps
 * back to the local rotation saved in Start.
 */
using UnityEngine;

public class DuckDoor : MonoBehaviour {

	public delegate void DoorHandler();

	public event DoorHandler OnDoorOpen;
	public event DoorHandler OnDoorClose;

	public GameObject door;
	public Transform doorOpenRotation;

	private Vector3 openAngle;
	private Vector3 closeAnlge;
	private bool initialized;

	private Quaternion doorDefaultRot;

	void Start(){
		doorDefaultRot = door.transform.localRotation;
	}

	/// <summary>
	/// Runs once, so the closed angle is whatever the door held at the first open.
	/// </summary>
	private void Initialize(){
		initialized = true;
		closeAnlge = door.transform.eulerAngles;
		openAngle = doorOpenRotation.eulerAngles;
	}

	public void OpenDoor(){
		if (!initialized) {
			Initialize ();
		}

		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeOutBack;
		// This string must match the private OnOpenDoorFinish method below, or OnDoorOpen never
		// fires.
		param.onComplete = "OnOpenDoorFinish";
		param.onCompleteTarget = gameObject;
		LeanTween.rotate (door, openAngle, 0.6f , param.ToHash());
		SoundManager.PlayWithInspectorVolume ("fenceOpen", "PigInMapSounds", false, 0f, 1f);
		PlayDuckSounds ();
	}

	public void PlayDuckSounds(){
		PlayLoop1 ();
		// The second loop starts 0.8 s after the first. StopDuckSound cancels this pending Invoke
		// so it cannot start after a close.
		Invoke ("PlayLoop2", 0.8f);

	}

	public void StopDuckSound(){
		SoundManager.Stop ("duck_loop1", "PigInMapSounds", 0.5f);
		SoundManager.Stop ("duck_loop2", "PigInMapSounds", 0.5f);
		CancelInvoke ("PlayLoop2");
	}

	private void PlayLoop1(){
		SoundManager.PlayWithInspectorVolume ("duck_loop1", "PigInMapSounds", true, 0f, 1f);
	}

	private void PlayLoop2(){
		SoundManager.PlayWithInspectorVolume ("duck_loop2", "PigInMapSounds", true, 0f, 1f);
	}

	private void OnOpenDoorFinish(){
		if (OnDoorOpen != null) {
			OnDoorOpen ();
		}
	}

	public void CloseDoor(){
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeInBack;
		param.onComplete = "OnOpenCloseFinish";
		param.onCompleteTarget = gameObject;
		LeanTween.rotate (door, closeAnlge, 0.6f, param.ToHash());
		SoundManager.PlayWithInspectorVolume ("fenceClose", "PigInMapSounds", false, 0f, 1f);
		StopDuckSound ();
	}

	public void ResetDoors(){
		// Cancel first, so a running tween cannot overwrite the restored rotation on its next
		// frame.
		LeanTween.cancel (door);
		door.transform.localRotation = doorDefaultRot;
	}

	private void OnOpenCloseFinish(){
		if (OnDoorClose != null) {
			OnDoorClose ();
		}
	}
}
