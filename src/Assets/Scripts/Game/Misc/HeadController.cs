/*
 * Coordinates every FollowingEye on this object and its single FollowingHead. Start and stop calls
 * set speed and target and toggle each follower's lock together, and LateUpdate steps the
 * followers itself.
 */
using UnityEngine;

public class HeadController : MonoBehaviour {

	private FollowingEye[] followingEyeTable;

	private FollowingHead followingHead;

	void Awake() {
		followingEyeTable = GetComponents<FollowingEye>();
		followingHead = GetComponent<FollowingHead>();
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Unlocks the followers without giving them a target; StopLookAtFinger locks them again.
	/// </summary>
	public void StartLookAtFinger(){
		foreach(FollowingEye followingEye in followingEyeTable){
			followingEye.SetLock(false);
		}

		followingHead.SetLock(false);
	}

	public void StopLookAtFinger(){
		foreach(FollowingEye followingEye in followingEyeTable){
			followingEye.SetLock(true);
		}
		
		followingHead.SetLock(true);
	}

	public void StartLookAtTarget(Transform target, float eyeSpeed = 12f, float headSpeed = 6f){
		foreach(FollowingEye followingEye in followingEyeTable){
			followingEye.speed = eyeSpeed;
			followingEye.StartLookingAtTarget(target);
			followingEye.SetLock(false);
		}

		followingHead.speed = headSpeed;
		followingHead.StartLookingAtTarget(target);
		followingHead.SetLock(false);
	}

	public void StopLookAtTarget(){
		foreach(FollowingEye followingEye in followingEyeTable){
			followingEye.StopLookingAtTarget();
			followingEye.SetLock(true);
		}
		
		followingHead.StopLookingAtTarget();
		followingHead.SetLock(true);
	}

	/// <summary>
	/// Followers are stepped here in a fixed order: the head first, then each eye in the order
	/// GetComponents returned them.
	/// </summary>
	void LateUpdate(){

		followingHead.MyLateUpdate();

		foreach(FollowingEye followingEye in followingEyeTable){
			followingEye.MyLateUpdate();
		}
	}

}
