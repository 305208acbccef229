/*
 * Base for monkey states. Awake fetches the Monkey component and its LookObjects, then initializes
 * AnimationSequence components on the path and model animators. WaveAtPanda starts a per-frame
 * watcher. Whenever canWave turns on, it makes the head look at the panda head point, waits until
 * isWatchingTarget, and cross-fades "waveHand". A StopWaveAtPanda call is scheduled two seconds
 * later. Pause and play toggle animator speeds and audio, and carry a pending stop-wave call
 * across a pause.
 */
using UnityEngine;
using System.Collections;

public class MonkeyAnimalState : AnimalState {

	public Animator pathAnimator;
	protected AnimationSequence pathAnimationSequence;
	protected Animator modelAnimator;
	protected AnimationSequence modelAnimationSequence;

	protected bool canWave;
	protected bool waitingForWaving;

	private LookObject lookObjectHead;
	private LookObject lookObjectBody;
	protected Monkey monkey;
	protected AudioSource audioSource;

	protected override void Awake(){
		base.Awake ();
		monkey = GetComponent<Monkey> ();
		lookObjectHead = monkey.lookObjectHead;
		lookObjectBody = monkey.lookObjectBody;
		// Needs pathAnimator and the Monkey's AnimationSequence components set before Awake.
		InitializeAnimationSequence ();
	}

	void Update () {
	}

	private void InitializeAnimationSequence(){
		pathAnimationSequence = pathAnimator.gameObject.GetComponent<AnimationSequence> ();
		pathAnimationSequence.Initialize (pathAnimator, 0);
		modelAnimator = monkey.modelAnimator;
		modelAnimationSequence = modelAnimator.GetComponent<AnimationSequence>();
		modelAnimationSequence.Initialize (modelAnimator, 0);
	}

	public override void WaveAtPanda(){
		StartCoroutine ("WaveAtPandaCoroutine");
	}

	private IEnumerator WaveAtPandaCoroutine(){
		while (true) {
			// Acts only when canWave changes, using waitingForWaving, so looking starts once per
			// allowed window.
			if (canWave && !waitingForWaving) {
				waitingForWaving = true;
				StartLookingPanda ();
				StartCoroutine ("WaitingForWavingCoroutine");
			} else if (!canWave && waitingForWaving) {
				waitingForWaving = false;
				StopLookingPanda ();
				StopCoroutine ("WaitingForWavingCoroutine");
			}

			yield return null;
		}
	}

	private IEnumerator WaitingForWavingCoroutine(){
		while (!lookObjectHead.isWatchingTarget) {
			yield return null;
		}

		Wave ();
	}

	protected void Wave(){
		// Plays on layer 1 from normalized time 0, so it overlays the current base-layer
		// animation.
		modelAnimator.CrossFade ("waveHand" , 0.2f, 1 ,0);
		Invoke ("StopWaveAtPanda" , 2f);

		// keep track of states where player waves to animal
		AnimalMapScenes.GetAnimalFromType (AnimalType.Monkey).animalStateMachine.HasWaved ();
	}

	public override void StopWaveAtPanda(){
		StopLookingPanda ();
		// This cancels every pending Invoke on this behaviour, not only the stop-wave one.
		CancelInvoke ();
		StopCoroutine ("WaitingForWavingCoroutine");
		StopCoroutine ("WaveAtPandaCoroutine");
		waitingForWaving = false;
	}

	protected void StartLookingPanda(){
		lookObjectHead.StartLookAtTarget (ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
	}

	protected void StopLookingPanda(){
		lookObjectHead.StopLookingAtTarget ();
	}

	private bool isInvokingStopWave;
	public override void PlayAnimations (){
		modelAnimator.speed = 1;

		if (isInvokingStopWave == true) {
			// A resumed wave gets a fresh full 2 s, not the time left before the pause.
			Invoke ("StopWaveAtPanda" , 2f);
			isInvokingStopWave = false;
		}

		if (pathAnimator) {
			pathAnimator.speed = 1;
		}

		if (audioSource != null) {
			audioSource.Play ();
		}
	}

	public override void PauseAnimations (){
		if (modelAnimator != null) {
			modelAnimator.speed = 0;
		}

		if (pathAnimator != null) {
			pathAnimator.speed = 0;
		}

		if (IsInvoking ("StopWaveAtPanda") == true) {
			// This cancels all pending Invokes. Only the stop-wave call is rescheduled on resume.
			CancelInvoke ();
			isInvokingStopWave = true;
		}

		if (audioSource != null) {
			audioSource.Pause ();
		}
	}
}
