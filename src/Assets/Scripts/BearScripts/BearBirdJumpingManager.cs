/*
 * Every frame, copies the two target positions onto the path's start and end transforms so the
 * jump path follows them.
 */
using UnityEngine;

public class BearBirdJumpingManager : MonoBehaviour {
	
	public Transform pathStartTarget;
	public Transform pathStartTransform;
	public Transform pathEndTarget;
	public Transform pathEndTransform;

	void Update () {
		pathStartTransform.position = pathStartTarget.position;
		pathEndTransform.position = pathEndTarget.position;
	}
}
