using UnityEngine;

/// <summary>
/// The panda postman in the post office: walks along paths, waves, looks at things, plays idles,
/// reacts when touched, and takes the finished mail from the scale.
/// Animator states: Idle, Walk, HoldGiftWalk, HoldGiftIdle, Wave, TakeGift and TakePostcard (their animation events
/// OnDeliverableGrabbed and OnTakeFinished), and the idle variations named in idleAnimations.
/// </summary>
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class Panda : MonoBehaviour {

	public delegate void PandaEvent();

	public event PandaEvent OnPathEnded;
	public event PandaEvent OnDeliverableTaken;

	public enum WalkingAnimations {
		Walk,
		HoldGiftWalk
	}

	public Transform pandaHead;

	[SerializeField] private Transform handTransform;

	[SerializeField] private float idleDelay = 6f;

	[SerializeField] private string[] idleAnimations = new string[0];

	private Animator pandaAnimator;

	private FollowingHead followingHead;

	private Transform deliverableTaken;

	private bool holdingGift;

	private bool walking;

	private RandomList<int> randomIdlePool;

	void Awake() {
		pandaAnimator = GetComponent<Animator>();
		// pandaHead is optional. Without a FollowingHead, the look methods and LateUpdate do
		// nothing.
		followingHead = pandaHead != null ? pandaHead.GetComponent<FollowingHead>() : null;

		// The pool holds indexes into idleAnimations rather than names. It is empty when
		// idleAnimations is empty, and PlayRandomIdle never draws from it in that case.
		System.Collections.Generic.List<int> idleIndexes = new System.Collections.Generic.List<int>();
		for (int i = 0; i < idleAnimations.Length; i++) {
			idleIndexes.Add(i);
		}
		randomIdlePool = new RandomList<int>(idleIndexes);

		GetComponent<UnityInputDetectorBehaviour>().OnTouch += HandleOnTouch;
	}

	private void HandleOnTouch(UnityInputDetectorTouch touch) {
		// Touches are ignored while walking, so a wave cannot replace the walk animation.
		if (!walking) {
			Wave(false, true);
		}
	}

	public void ActivateClickable() {
		collider.enabled = true;
	}

	public void DeactivateClickable() {
		collider.enabled = false;
	}

	public void FollowPath(LeanTweenPath path, float speed, WalkingAnimations walkingAnimation) {
		walking = true;
		pandaAnimator.CrossFade(walkingAnimation.ToString(), 0.1f);

		LTBezierPath ltPath = new LTBezierPath(path.vec3);
		// Time is derived from length and speed so the panda moves at a constant speed. For
		// example, a path 6 long at speed 2 takes 3 s.
		float time = ltPath.length / speed;

		LeanTweenParams ltParams = new LeanTweenParams();
		// onComplete is a method name sent to onCompleteTarget, so renaming OnPathEndedCallback
		// silently stops OnPathEnded.
		ltParams.onComplete = "OnPathEndedCallback";
		ltParams.onCompleteTarget = gameObject;
		ltParams.orientToPath = true;

		LeanTween.move(gameObject, path.vec3, time, ltParams.ToHash());
	}

	private void OnPathEndedCallback() {
		// walking is cleared before the event fires, so listeners can make the panda wave or idle.
		walking = false;
		pandaAnimator.CrossFade(IdleStateName(), 0.2f);

		if (OnPathEnded != null) {
			OnPathEnded();
		}
	}

	/// <summary>
	/// Waves, saying goodbye or hello.
	/// </summary>
	public void Wave(bool goodbye, bool hello) {
		pandaAnimator.CrossFade("Wave", 0.2f);

		if (goodbye) {
			SoundManager.PlayWithInspectorVolume("byePanda");
		}
		if (hello) {
			SoundManager.PlayWithInspectorVolume("helloPanda");
		}
	}

	public void StartLookAtTarget(Transform target) {
		if (followingHead != null) {
			followingHead.StartLookingAtTarget(target);
			followingHead.SetLock(false);
		}
	}

	/// <summary>
	/// Stops looking at the target; the head turns back at the speed given.
	/// </summary>
	public void StopLookAtTarget(float headSpeed) {
		if (followingHead != null) {
			followingHead.speed = headSpeed;
			followingHead.StopLookingAtTarget();
			followingHead.SetLock(true);
		}
	}

	public void StartPlayIdle() {
		// Cancelling first keeps repeated calls from stacking several idle timers.
		CancelInvoke("PlayRandomIdle");
		Invoke("PlayRandomIdle", idleDelay);
	}

	public void StopPlayIdle() {
		CancelInvoke("PlayRandomIdle");
		if (!walking) {
			pandaAnimator.CrossFade(IdleStateName(), 0.2f);
		}
	}

	private void PlayRandomIdle() {
		if (idleAnimations.Length > 0) {
			pandaAnimator.CrossFade(idleAnimations[randomIdlePool.GetAny()], 0.2f);
		}
		// The method reschedules itself, even with no idles. Only StopPlayIdle or StartPlayIdle
		// ends the chain.
		Invoke("PlayRandomIdle", idleDelay);
	}

	public void HidePanda() {
		SetVisible(false);
	}

	public void ShowPanda() {
		SetVisible(true);
	}

	private void SetVisible(bool visible) {
		foreach (Renderer pandaRenderer in GetComponentsInChildren<Renderer>()) {
			pandaRenderer.enabled = visible;
		}
	}

	/// <summary>
	/// Takes the parcel's box from the scale; OnDeliverableTaken when it is in the panda's arms.
	/// </summary>
	public void GetGift(ParcelBox parcelBox) {
		// holdingGift picks HoldGiftIdle for every later idle; a postcard keeps the plain Idle.
		holdingGift = true;
		TakeDeliverable(parcelBox.transform, "TakeGift");
	}

	/// <summary>
	/// Takes the postcard from the scale; OnDeliverableTaken when it is in the panda's hand.
	/// </summary>
	public void GetPostcard(PostcardModel postcardModel) {
		holdingGift = false;
		TakeDeliverable(postcardModel.transform, "TakePostcard");
	}

	private void TakeDeliverable(Transform deliverable, string takeAnimation) {
		deliverableTaken = deliverable;
		// A pending idle is stopped before the take animation starts, so it cannot interrupt it.
		StopPlayIdle();
		pandaAnimator.CrossFade(takeAnimation, 0.2f);
	}

	/// <summary>
	/// Animation event of the take animations: the hand reaches the mail.
	/// </summary>
	private void OnDeliverableGrabbed() {
		if (deliverableTaken != null && handTransform != null) {
			// Parenting makes the mail follow the hand. Without a handTransform, the mail stays
			// where it is.
			deliverableTaken.parent = handTransform;
			deliverableTaken.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Animation event at the end of the take animations.
	/// </summary>
	private void OnTakeFinished() {
		pandaAnimator.CrossFade(IdleStateName(), 0.2f);

		if (OnDeliverableTaken != null) {
			OnDeliverableTaken();
		}
	}

	private string IdleStateName() {
		return holdingGift ? "HoldGiftIdle" : "Idle";
	}

	void LateUpdate() {
		if (followingHead != null) {
			// Called from LateUpdate, after the Animator has posed this frame, so the head turn is
			// applied on top of the animation.
			followingHead.MyLateUpdate();
		}
	}
}
