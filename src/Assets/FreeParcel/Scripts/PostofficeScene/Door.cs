/*
 * Tweens the door over 0.6 seconds between doorOpenRotation and the rotation it had at Awake,
 * playing a sound each way.
 */
using UnityEngine;

/// <summary>
/// The post-office door: swings open to doorOpenRotation and back to where it stood.
/// </summary>
public class Door : MonoBehaviour {

	public Transform door;
	public Transform doorOpenRotation;

	private Vector3 closeAngle;

	void Awake(){
		// CloseDoor returns to this angle, so the door should stand closed when it wakes.
		closeAngle = door.eulerAngles;
	}

	public void OpenDoor(){
		// Stops any tween still running on the door, so an open and a close never compete.
		LeanTween.cancel(door.gameObject);

		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeOutBack;
		LeanTween.rotate(door.gameObject, doorOpenRotation.eulerAngles, 0.6f, param.ToHash());
		SoundManager.PlayWithInspectorVolume("DoorOpen");
	}

	public void CloseDoor(){
		LeanTween.cancel(door.gameObject);

		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeInBack;
		LeanTween.rotate(door.gameObject, closeAngle, 0.6f, param.ToHash());
		SoundManager.PlayWithInspectorVolume("DoorClose");
	}
}
