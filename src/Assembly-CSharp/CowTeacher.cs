/*
 * Drives the cow teacher through the spin and ball-game scenes with BabyMonkey and reports the end
 * through OnSpinningDone or OnPlayBallDone. In the spin, the cow walks over, calls the monkey's
 * RunToCow, then holds the monkey model at holdMonkeyPoint for three Spin clips. In the ball game,
 * whichever side is ready second starts ThrowBall, and the ball passes back and forth through each
 * side's OnBallRelease and GetReadyToReceiveBall. Meanwhile a polling coroutine turns the cow to
 * look and wave at the panda while canWave is set.
 */
using UnityEngine;
using System.Collections;

public class CowTeacher : CowSceneCharacters {
	
	public delegate void CowEvent();

	public BallThrower ball;
	Vector3 ballOriginalPosition;
	Transform ballOriginalParent;

	public BabyMonkey babyMonkey;
	public Transform monkeyEndSpinPosition;
	Transform babyMonkeyOriginalParent;
	public Transform holdMonkeyPoint;
	public Transform cowBallHold;
	public Transform ballTarget;

	LookObject lookObjectHead;
	LookObject lookObjectBody;

	bool canWave;
	bool waitingForWaving;
	bool ballTaken;

	public event CowEvent OnSpinningDone;
	public event CowEvent OnPlayBallDone;

	bool CowReadyToPlayBall;
	bool MonkeyReadyToPlayBall;
	int receivedBallTime;

	protected override void Awake()
	{
		base.Awake();
		lookObjectBody = GetComponent<LookObject>();
		lookObjectHead = modelAnimator.GetComponent<LookObject>();
		// DetachMonkey returns the monkey model to this captured parent after the cow has held it.
		babyMonkeyOriginalParent = babyMonkey.modelAnimator.transform.parent;
		ballOriginalPosition = ball.transform.position;
		ballOriginalParent = ball.transform.parent;
		// Subscribed once here, so the monkey's ready signal reaches OnMonkeyReadyToPlayBall in
		// every ball game.
		babyMonkey.OnReadyToPlayBall += OnMonkeyReadyToPlayBall;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void StartSpinning()
	{
		StopAllCoroutines();
		StartCoroutine(Spin());
	}

	public void StartPlayBall()
	{
		StopAllCoroutines();
		StartCoroutine(GoToPlayBallPosition());
	}

	public void Interrupt()
	{
		StopAllCoroutines();
		// Cancels any pending OnCowBallReceived. The flags and counter below are cleared so the
		// next ball game starts with zero receipts and neither side ready.
		CancelInvoke();
		StopWaveAtPanda();
		canWave = false;
		CowReadyToPlayBall = false;
		MonkeyReadyToPlayBall = false;
		receivedBallTime = 0;
		ResetBall();
		DetachMonkey();
		rootAnimator.Play("Empty State");
		modelAnimator.Play("Empty State");
		rootAnimationSequence.Stop();
		modelAnimationSequence.Stop();
	}

	void ResetBall()
	{
		ball.transform.parent = ballOriginalParent;
		// The ball is reparented first and then tweened back to its recorded world position over
		// 0.2 s.
		LeanTween.move(ball.gameObject, ballOriginalPosition, 0.2f);
		ballTaken = false;
	}

	#region Spin
	IEnumerator Spin()
	{
		// canWave is true only while the cow walks, and WaveAtPandaCoroutine checks it every
		// frame.
		canWave = true;
		rootAnimationSequence.AddOnceAnimation("WalkToSpin", "OnWalkToSpinFinished", 0f, 0f);
		modelAnimator.CrossFade("Walk", 0.2f);
		yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));
		canWave = false;
		babyMonkey.RunToCow();
		modelAnimator.CrossFade("StandIdle", 0.2f);
	}

	public void GrabMonkeyAndSpin()
	{
		StartCoroutine(GrabMonkeyAndSpinCoroutine());
	}

	IEnumerator GrabMonkeyAndSpinCoroutine()
	{
		modelAnimationSequence.AddOnceAnimation("SpinStart", "OnSpinStartFinished", 0.1f, 0f);
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		// The monkey model is put into the hold point only after SpinStart ends, so from then on
		// it follows the Spin clips.
		babyMonkey.modelAnimator.transform.parent = holdMonkeyPoint;
		modelAnimationSequence.AddOnceAnimation("Spin", "OnSpinFinished", 0.2f, 0f);
		modelAnimationSequence.AddOnceAnimation("Spin", "OnSpinFinished", 0f, 0f);
		modelAnimationSequence.AddOnceAnimation("Spin", "OnSpinFinished", 0f, 0f);
		modelAnimationSequence.AddOnceAnimation("SpinEnd", "OnSpinEndFinished", 0f, 0f);
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		// Clears the waving latch so a later scene can start waving again.
		waitingForWaving = false;
		if (OnSpinningDone != null)
		{
			OnSpinningDone();
		}
	}

	void OnCowReleaseMonkey()
	{
		DetachMonkey();
		
		// DetachMonkey first snaps the model onto its original parent, so moving that parent
		// afterward carries the model to the end-of-spin pose.
		babyMonkeyOriginalParent.position = monkeyEndSpinPosition.position;
		babyMonkeyOriginalParent.rotation = monkeyEndSpinPosition.rotation;
	}

	void DetachMonkey()
	{
		babyMonkey.modelAnimator.transform.parent = babyMonkeyOriginalParent;
		babyMonkey.modelAnimator.transform.position = babyMonkeyOriginalParent.position;
		babyMonkey.modelAnimator.transform.rotation = babyMonkeyOriginalParent.rotation;
	}
	#endregion

	#region Play Ball
	IEnumerator GoToPlayBallPosition()
	{
		canWave = true;
		rootAnimationSequence.AddOnceAnimation("WalkToBallInitialPosition", "OnWalkToBallInitialPositionFinished", 0.2f, 0f);
		modelAnimator.CrossFade("StandIdle", 0.2f);
		yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));

		rootAnimationSequence.AddOnceAnimation("WalkToBall", "OnWalkToBallFinished", 0f, 0f);
		modelAnimationSequence.AddLoopingAnimation("Walk", 0.2f, Mathf.Infinity);
		modelAnimationSequence.PlaySequence();
		yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));
		modelAnimator.CrossFade("StandIdle", 0.2f);
		// Handshake with OnMonkeyReadyToPlayBall: each side sets its own flag and checks the
		// other's. The throw starts once, from whichever side is ready second, and both flags are
		// reset.
		CowReadyToPlayBall = true;
		if (MonkeyReadyToPlayBall)
		{
			StartCoroutine(ThrowBall());
			MonkeyReadyToPlayBall = false;
			CowReadyToPlayBall = false;
		}
	}

	void OnReadyToPickUpBall()
	{
		canWave = false;
		StartCoroutine(TakeBall());
	}
	
	IEnumerator TakeBall()
	{
		modelAnimationSequence.AddOnceAnimation("PickUpBall", "OnPickUpBallFinished", 0.2f, 0f);
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		modelAnimator.CrossFade("Walk", 0.2f);
	}

	void OnTakeBall()
	{
		// Alternates between two actions. The first call puts the ball in cowBallHold and tweens
		// it to local zero over 0.3 s, and the next call sends it back through ResetBall.
		if (!ballTaken)
		{
			ball.transform.parent = cowBallHold.transform;
			SetBallToBallHold();
			ballTaken = true;
		}
		else
		{
			ResetBall();
		}
	}

	void OnMonkeyReadyToPlayBall()
	{
		MonkeyReadyToPlayBall = true;
		if (CowReadyToPlayBall)
		{
			StartCoroutine(ThrowBall());
			MonkeyReadyToPlayBall = false;
			CowReadyToPlayBall = false;
		}
	}

	IEnumerator ThrowBall()
	{
		// Stop clears the looping Walk queued in GoToPlayBallPosition so Throwing starts at once.
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddOnceAnimation("Throwing", "OnThrowingFinished", 0.2f, 0f);
		modelAnimationSequence.AddLoopingAnimation("StandIdle", 0.2f, Mathf.Infinity);
		modelAnimationSequence.PlaySequence();
		yield return null;
	}

	public void GetReadyToReceiveBall()
	{
		canWave = false;
		// A receipt is counted 0.82 s after the monkey's release, not from the ball's actual
		// position.
		Invoke("OnCowBallReceived", 0.82f);
	}

	void OnCowBallReceived()
	{
		receivedBallTime++;
		// Trace: the cow throws first. The monkey returns the ball (count 1), and the cow catches
		// and throws again. The monkey returns it once more (count 2 > 1), so the game ends and
		// the count resets to 0, giving two throws from each side.
		if (receivedBallTime > 1)
		{
			receivedBallTime = 0;
			StartCoroutine(FinishPlayBall());
		}
		else
		{
			modelAnimationSequence.Stop();
			modelAnimationSequence.AddOnceAnimation("Catch", "OnCatchFinished", 0.1f, 0.0f);
			modelAnimationSequence.AddOnceAnimation("Throwing", "OnThrowingFinished", 0.1f, 0.0f);
			modelAnimationSequence.AddLoopingAnimation("StandIdle", 0.2f, Mathf.Infinity);
			modelAnimationSequence.PlaySequence();
		}
	}

	void OnCowReceiveBall()
	{
		ball.transform.parent = cowBallHold;
		SetBallToBallHold();
	}

	void OnBallRelease()
	{
		// Reparenting before StartThrow lets BallThrower move the ball freely in world space.
		ball.transform.parent = ballOriginalParent;
		ball.StartThrow(babyMonkey.ballTarget.position, new Vector3(0f, -9.8f, 0f));
		babyMonkey.GetReadyToReceiveBall();
		canWave = true;
	}

	IEnumerator FinishPlayBall()
	{
		modelAnimationSequence.AddOnceAnimation("Catch", "OnCatchFinished", 0.1f, 0f);
		modelAnimationSequence.AddOnceAnimation("PickUpBall", "OnPickUpBallFinished", 0.2f, 0f);
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		waitingForWaving = false;
		if (OnPlayBallDone != null)
		{
			OnPlayBallDone();
		}
	}

	void SetBallToBallHold()
	{
		LeanTween.moveLocal(ball.gameObject, Vector3.zero, 0.3f);
	}
	#endregion

	#region Waving

	public void WaveAtPanda()
	{
		// Started by name so that StopCoroutine("WaveAtPandaCoroutine") in StopWaveAtPanda can end
		// it.
		StartCoroutine("WaveAtPandaCoroutine");
	}

	IEnumerator WaveAtPandaCoroutine()
	{
		while (true)
		{
			// waitingForWaving latches once looking starts, so only one wave is tried per stretch
			// of canWave. When canWave drops, the cow stops looking and the pending wait is
			// cancelled.
			if (canWave && !waitingForWaving)
			{
				waitingForWaving = true;
				StartLookingPanda();
				StartCoroutine("WaitingForWavingCoroutine");
			}
			else if (!canWave && waitingForWaving)
			{
				waitingForWaving = false;
				StopLookingPanda();
				StopCoroutine("WaitingForWavingCoroutine");
			}

			yield return null;
		}
	}

	IEnumerator WaitingForWavingCoroutine()
	{
		// Waves only once the head LookObject reports it is facing the panda.
		while (!lookObjectHead.isWatchingTarget)
		{
			yield return null;
		}
		Wave();
	}

	bool waving;

	void Wave()
	{
		waving = true;
		lookObjectBody.MaintainOrientation();
		// Pausing the model sequence and zeroing the root speed hold the cow in place during Wave,
		// and StopWaveAtPanda undoes both.
		modelAnimationSequence.Pause();
		rootAnimator.speed = 0;
		modelAnimator.CrossFade("Wave", 0.05f, 0, 0f);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Cow).animalStateMachine.HasWaved();
	}

	void OnWaveFinished()
	{
		StopWaveAtPanda();
	}

	public void StopWaveAtPanda()
	{
		StopLookingPanda();
		modelAnimationSequence.Resume(0.05f);
		rootAnimator.speed = 1;
		StopCoroutine("WaitingForWavingCoroutine");
		// Also ends the polling loop, so no further wave happens until WaveAtPanda is called
		// again.
		StopCoroutine("WaveAtPandaCoroutine");
		waitingForWaving = false;
		waving = false;
	}

	void StartLookingPanda()
	{
		lookObjectHead.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
		lookObjectBody.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
	}

	void StopLookingPanda()
	{
		lookObjectHead.StopLookingAtTarget();
		lookObjectBody.StopLookingAtTarget();
	}
	#endregion

	public override void PlayAnimations()
	{
		base.PlayAnimations();
		ball.Resume();
		// Base PlayAnimations sets the root speed back to 1, but a cow in the middle of a wave
		// must stay frozen.
		if (waving)
		{
			rootAnimator.speed = 0;
		}
	}

	public override void PauseAnimations()
	{
		base.PauseAnimations();
		// The ball's flight pauses along with the animators and later resumes from the same point.
		ball.Pause();
	}
}
