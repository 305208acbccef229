/*
 * While active, feeds the animator a "rotation" float computed from how far the object moved and
 * turned since the previous frame.
 */
using UnityEngine;

public class WalkBehaviour : MonoBehaviour {

	private bool activated;

	private Animator animator;

	private Vector3 previousPosition;

	private Quaternion previousRotation;

	public float maxAngleSpeed = 90f;

	public WalkBehaviour() {

	}

	public void Initialize(Animator aAnimator) {
		animator = aAnimator;
	}

	public void Activate() {
		previousPosition = transform.position;
		previousRotation = transform.rotation;

		activated = true;
	}

	public void Deactivate() {
		activated = false;
	}

	void Update() {
		if (activated) {
			float speed = (transform.position - previousPosition).magnitude / Time.deltaTime;
			float angleSpeed = Quaternion.Angle(transform.rotation, previousRotation) / Time.deltaTime;

			// factor nears 1 when turning fast in place and 0 when moving or not turning, and vel
			// maps it to -1..1. Example: standing still while turning 90°/s gives vel 1; moving 1
			// unit/s while turning 90°/s gives factor 0.5 and vel 0.
			float factor = (1f) / (1f + speed) * (Mathf.Min(angleSpeed, maxAngleSpeed) / maxAngleSpeed);
			float vel = (factor - 0.5f) * 2;

			animator.SetFloat("rotation", vel, 0.2f, Time.deltaTime);

			previousPosition = transform.position;
			previousRotation = transform.rotation;
		}
	}
}
