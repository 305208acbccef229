using UnityEngine;

/// <summary>
/// Turns a bone (a head, an eye: transformToTurn, else its own transform) toward a target, or toward the finger
/// while the screen is touched, within maxAngle of its rest direction; locked, it turns back to rest.
/// Its owner calls MyLateUpdate once a frame, after the animation.
/// </summary>
public class FollowingTarget : MonoBehaviour {

	/// <summary>
	/// How fast it turns (fraction of the remaining angle per second).
	/// </summary>
	public float speed = 6f;

	/// <summary>
	/// The widest angle from the rest direction it turns to.
	/// </summary>
	public float maxAngle = 60f;

	[SerializeField] private Transform transformToTurn;

	private Transform target;

	private bool locked = true;

	private Quaternion restLocalRotation;

	void Awake() {
		if(transformToTurn == null) {
			transformToTurn = transform;
		}
		restLocalRotation = transformToTurn.localRotation;
	}

	public void StartLookingAtTarget(Transform aTarget) {
		target = aTarget;
	}

	public void StopLookingAtTarget() {
		target = null;
	}

	public void SetLock(bool isLocked) {
		locked = isLocked;
	}

	public void MyLateUpdate() {
		Transform parent = transformToTurn.parent;
		Quaternion restRotation = parent != null ? parent.rotation * restLocalRotation : restLocalRotation;
		Quaternion wantedRotation = restRotation;

		Vector3 lookPoint;
		if(!locked && GetLookPoint(out lookPoint)) {
			Vector3 restForward = restRotation * Vector3.forward;
			Vector3 direction = lookPoint - transformToTurn.position;
			if(direction.sqrMagnitude > 0f) {
				float angle = Vector3.Angle(restForward, direction);
				Quaternion turn = Quaternion.FromToRotation(restForward, direction);
				if(angle > maxAngle) {
					turn = Quaternion.Slerp(Quaternion.identity, turn, maxAngle / angle);
				}
				wantedRotation = turn * restRotation;
			}
		}

		transformToTurn.rotation = Quaternion.Slerp(transformToTurn.rotation, wantedRotation, Mathf.Clamp01(speed * Time.deltaTime));
	}

	/// <summary>
	/// The target's position, or, without a target, the point under the finger at this object's distance from the camera.
	/// </summary>
	bool GetLookPoint(out Vector3 point) {
		point = Vector3.zero;
		if(target != null) {
			point = target.position;
			return true;
		}

		Camera camera = Camera.main;
		if(camera == null || !Input.GetMouseButton(0)) {
			return false;
		}
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		point = ray.GetPoint(Vector3.Distance(camera.transform.position, transformToTurn.position));
		return true;
	}
}
