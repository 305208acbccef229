/*
 * Drives an animated character. Taps trigger a happy jump. A self-rescheduling five-second timer
 * plays random idles: scratching, laughing, or climbing on or off a scale. Public calls place it
 * for the stamp game, make it walk a path or make it look at targets through the head controller.
 * The playingIdle and jumping flags gate taps and idles so only one runs at a time. Many steps are
 * chained by method name through Invoke and LeanTween completion callbacks, so those methods must
 * keep their names.
 */
using UnityEngine;
using System;

public class Toto : MonoBehaviour {

	public delegate void TotoEvent();

	public event TotoEvent OnTotoLicked;
	public event TotoEvent OnTotoFinishHappyFinished;
	public event TotoEvent OnPathEnded;

	[SerializeField] private Transform originalTransform;
	[SerializeField] private Transform slickStampTransform;

	[SerializeField] private HeadController headController;

	[SerializeField] private Transform farUserTarget;

	[SerializeField] private WalkBehaviour walkBehaviour;

	[SerializeField] private Transform onScaleRotationTransform;

	[SerializeField] private Scale scale;

	[SerializeField] private Transform scaleMasterPoint;

	private Animator totoAnimator;

	/// <summary>
	/// Enum.GetValues returns these in value order, so indexes 0, 1 and 2 map to ScaleAnimation,
	/// Scratch and Laugh (implicitly 2) in GetRandomAnimation.
	/// </summary>
	private enum IdleAnimations {
		ScaleAnimation = 0,
		Scratch = 1,
		Laugh
	}

	/// <summary>
	/// playingIdle is true from the start of a random idle until OnIdleAnimationFinished, and
	/// jumping is true from a tap until OnJumpFinished; either one blocks both taps and new idles.
	/// </summary>
	private bool playingIdle;
	private bool jumping;

	private Array idleAnimations;

	private CustomLeanTweenPath customLeanTweenPath;

	private RandomList<int> randomPool;
	private RandomList<int> randomPoolTap;

	/// <summary>
	/// randomPool holds twelve entries, four each of 0, 1 and 2, used as indexes into
	/// idleAnimations. randomPoolTap holds six each of 0 and 1, appended to "TotoTap" to pick
	/// TotoTap0 or TotoTap1.
	/// </summary>
	public Toto() {
		this.idleAnimations = Enum.GetValues(typeof(IdleAnimations));
		
		System.Collections.Generic.List<int> randomTypes = new System.Collections.Generic.List<int>();
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(2);
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(2);
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(2);
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(2);
		this.randomPool = new RandomList<int>(randomTypes);
		
		randomTypes = new System.Collections.Generic.List<int>();
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(0);
		randomTypes.Add(1);
		randomTypes.Add(0);
		randomTypes.Add(1);
		this.randomPoolTap = new RandomList<int>(randomTypes);
	}

	/// <summary>
	/// If the input detector is absent, GetComponent returns null and the += throws. WalkBehaviour
	/// gets the animator here, before its Update can read it.
	/// </summary>
	void Awake() {
		totoAnimator = GetComponent<Animator>();

		walkBehaviour.Initialize(totoAnimator);

		GetComponent<UnityInputDetectorBehaviour>().OnTouch += HandleOnTouch;
	}

	private void HandleOnTouch(UnityInputDetectorTouch touch)
	{
		PlayClickOnToto();
	}

	/// <summary>
	/// Reset clears tweens, parenting and flags first, and only then is the pose overwritten with
	/// the stamp spot. The jump sound follows the animation by 0.7 seconds through Invoke by name.
	/// </summary>
	public void StartStampGame() {
		Reset();
		transform.position = slickStampTransform.position;
		transform.rotation = slickStampTransform.rotation;
		totoAnimator.Play("ExcitedJump");
		Invoke("PlayExcitedJumpSound", 0.7f);
	}

	private void PlayExcitedJumpSound() {
		SoundManager.PlayWithInspectorVolume("TotoTap1");
	}

	public void DeactivateClickable() {
		this.collider.enabled = false;
	}

	public void ActivateClickable() {
		this.collider.enabled = true;
	}

	public void WaitStamp() {
		totoAnimator.SetTrigger("waitStamp");
	}

	public void StopWaitStamp() {
		totoAnimator.SetTrigger("stopWaitStamp");
	}

	public void LickStamp() {
		totoAnimator.CrossFade("LickStamp", 0.2f);
		SoundManager.Play("TotoLickStamp");
	}

	public void GetHappy() {
		totoAnimator.SetTrigger("getHappyStamp");
	}

	private void OnTotoClap() {
		SoundManager.Stop("TotoTap");
		SoundManager.PlayWithInspectorVolume("TotoClapHappy");
		SoundManager.PlayWithInspectorVolume("TotoClap");
	}

	public void LookAtFinger() {
		headController.StartLookAtFinger();
	}

	public void StopLookAtFinger() {
		headController.StopLookAtFinger();
	}

	public void LookAtTarget(Transform aTransform, float eyeSpeed = 12f, float headSpeed = 6f) {
		headController.StartLookAtTarget(aTransform, eyeSpeed, headSpeed);
	}

	public void StopLookAtTarget() {
		headController.StopLookAtTarget();
	}

	public void Wave() {
		SoundManager.PlayWithInspectorVolume("TotoWave");
		totoAnimator.CrossFade("Wave", 0.2f);
	}

	/// <summary>
	/// Duration is path length over speed: a 3-unit path at the default 0.6 takes 5 seconds. When
	/// the move ends, OnPathEndedCallback stops the walk blend and raises OnPathEnded.
	/// </summary>
	public void FollowPath(LeanTweenPath path, float speed = 0.6f) {
		totoAnimator.CrossFade("Walk", 0.1f);

		LTBezierPath ltPath = new LTBezierPath(path.vec3);
		float time = ltPath.length / speed;

		LeanTweenParams ltParams = new LeanTweenParams();
		ltParams.onComplete = "OnPathEndedCallback";
		ltParams.onCompleteTarget = gameObject;

		LeanTween.move(gameObject, path.vec3, time, ltParams.ToHash());

		walkBehaviour.Activate();
	}

	/// <summary>
	/// Taps are ignored while an idle or a previous jump is running, and jumping is cleared only by
	/// OnJumpFinished. When Toto is on the scale, the scale plays its own jump as well.
	/// </summary>
	public void PlayClickOnToto() {
		if (!playingIdle && !jumping) {
			jumping = true;
			totoAnimator.SetTrigger("happyJump");

			if (totoAnimator.GetBool("onScale")) {
				scale.PlayHappyJump();
			}

			// stopping and fake-ing playing sound doesn't call play 
			SoundManager.Stop("TotoTap0");
			SoundManager.Stop("TotoTap1");
			SoundManager.PlayWithInspectorVolume("TotoTap" + randomPoolTap.GetAny());
		}
	}

	/// <summary>
	/// Only schedules the first idle; each finished idle schedules the next, so the loop runs until
	/// StopPlayingRandomIdle cancels the pending call.
	/// </summary>
	public void StartPlayingRandomIdle() {
		Invoke("PlayRandomIdle", 5f);
	}

	public void StopPlayingRandomIdle() {
		totoAnimator.Play("IdleStand");
		CancelInvoke("PlayRandomIdle");
	}

	public void ResetToto() {
		Reset();
	}

	/// <summary>
	/// When busy, it retries in five seconds instead of dropping the loop. The scale case toggles
	/// between climbing on and off based on the animator's onScale flag. While the minigames
	/// manager reports a deliverable on the scale, it skips straight to OnIdleAnimationFinished.
	/// </summary>
	private void PlayRandomIdle() {
		if (!jumping && !playingIdle) {
			playingIdle = true;
			IdleAnimations idleAnimation = GetRandomAnimation();
			switch(idleAnimation) {
				case IdleAnimations.Scratch: {
					StopLookAtTarget();
					Scratch();
					break;
				}
				case IdleAnimations.Laugh: {
					Laugh();
					break;
				}
				case IdleAnimations.ScaleAnimation: {
					StopLookAtTarget();
					if (!MinigamesManager.minigamesManager.isDeliverableOnScale) {
						if (totoAnimator.GetBool("onScale")) {
							ClimbDownScale();
						} else {
							ClimbOnScale();
						}
					} else {
						OnIdleAnimationFinished();
					}
					break;
				}
				default: {
					break;
				}
			}
		} else {
			Invoke("PlayRandomIdle", 5f);
		}
	}

	/// <summary>
	/// Shared end of every idle: resumes looking at the main camera, clears playingIdle and
	/// schedules the next idle five seconds later.
	/// </summary>
	private void OnIdleAnimationFinished() {
		LookAtTarget(Camera.main.transform);
		playingIdle = false;
		Invoke("PlayRandomIdle", 5f);
	}

	private IdleAnimations GetRandomAnimation() {
		int randomType = randomPool.GetAny();
		return (IdleAnimations) idleAnimations.GetValue(randomType);
	}

	private void OnJumpFinished() {
		jumping = false;
	}

	private void Scratch() {
		totoAnimator.SetTrigger("scratch");
	}

	private void OnScratchFinished() {
		OnIdleAnimationFinished();
	}

	private void Laugh() {
		totoAnimator.SetTrigger("laugh");
		SoundManager.PlayWithInspectorVolume("TotoLaugh");
	}

	private void OnLaughFinished() {
		OnIdleAnimationFinished();
	}

	/// <summary>
	/// Climbing up is a chain. Toto turns toward onScaleRotationTransform over one second, then
	/// ReadyToClimbScale parents it to scaleMasterPoint and starts the climb, then
	/// OnClimbOnScaleFinished sets onScale. Scale clicks stay off until the climb down re-enables
	/// them.
	/// </summary>
	private void ClimbOnScale() {
		scale.DeactivateClickScale();
		walkBehaviour.Activate();
		totoAnimator.CrossFade("Walk", 0.1f);

		LeanTweenParams ltParams = new LeanTweenParams();
		ltParams.onComplete = "ReadyToClimbScale";
		ltParams.onCompleteTarget = gameObject;

		LeanTween.rotate(gameObject, onScaleRotationTransform.rotation.eulerAngles, 1f, ltParams.ToHash());
	}

	private void ClimbDownScale() {
		totoAnimator.SetTrigger("getOffScale");
		SoundManager.PlayWithInspectorVolume("TotoDownScale");
		scale.PlayClimbOffBenchscale();
	}

	private void ReadyToClimbScale() {
		walkBehaviour.Deactivate();
		transform.parent = scaleMasterPoint;

		scale.PlayClimbUpBenchscale();
		totoAnimator.SetTrigger("goOnScale");
		SoundManager.PlayWithInspectorVolume("TotoClimbScale");
	}

	private void OnClimbOnScaleFinished() {
		totoAnimator.SetBool("onScale", true);
		totoAnimator.CrossFade("IdleStand", 0.2f);
		OnIdleAnimationFinished();
	}

	/// <summary>
	/// Unparents so Toto stops following the scale, then turns back to originalTransform over one
	/// second. OnBackToDesk clears onScale only after that turn, so onScale stays true during the
	/// walk back.
	/// </summary>
	private void OnClimbOffScaleFinished() {
		transform.parent = null;
		totoAnimator.CrossFade("Walk", 0.2f);
		walkBehaviour.Activate();
		scale.PlayOutScaleIdle();

		LeanTweenParams ltParams = new LeanTweenParams();
		ltParams.onComplete = "OnBackToDesk";
		ltParams.onCompleteTarget = gameObject;

		LeanTween.rotate(gameObject, originalTransform.rotation.eulerAngles, 1f, ltParams.ToHash());

		scale.ActivateClickScale();
	}

	private void OnBackToDesk() {
		totoAnimator.SetBool("onScale", false);
		walkBehaviour.Deactivate();
		totoAnimator.CrossFade("IdleStand", 0.2f);
		OnIdleAnimationFinished();
	}

	private void OnPathEndedCallback() {
		walkBehaviour.Deactivate();
		totoAnimator.CrossFade("IdleStand", 0.2f);

		if (OnPathEnded != null) {
			OnPathEnded();
		}
	}

	private void OnStampLicked() {
		if (OnTotoLicked != null) {
			OnTotoLicked();
		}
	}

	private void OnFinishHappyFinished() {
		if (OnTotoFinishHappyFinished != null) {
			OnTotoFinishHappyFinished();
		}
	}

	/// <summary>
	/// Restores the desk state from any point. It cancels the idle timer and every tween on this
	/// object, so no stale completion callback fires, clears both flags and onScale, and unparents
	/// before snapping back to originalTransform.
	/// </summary>
	private void Reset() {
		StopPlayingRandomIdle();
		playingIdle = false;
		jumping = false;
		LeanTween.cancel(gameObject);
		totoAnimator.SetBool("onScale", false);
		scale.PlayOutScaleIdle();
		scale.ActivateClickScale();
		transform.parent = null;
		transform.position = originalTransform.position;
		transform.rotation = originalTransform.rotation;
		StopTotoSound();
	}

	private void StopTotoSound() {
		SoundManager.Stop("TotoClap", string.Empty, 0.5f);
		SoundManager.Stop("TotoClapHappy", string.Empty, 0.5f);
		SoundManager.Stop("TotoLickStamp", string.Empty, 0.5f);
		SoundManager.Stop("TotoTap0", string.Empty, 0.5f);
		SoundManager.Stop("TotoTap1", string.Empty, 0.5f);
		SoundManager.Stop("TotoClimbScale", string.Empty, 0.5f);
		SoundManager.Stop("TotoDownScale", string.Empty, 0.5f);
		SoundManager.Stop("TotoLaugh", string.Empty, 0.5f);
	}

}
