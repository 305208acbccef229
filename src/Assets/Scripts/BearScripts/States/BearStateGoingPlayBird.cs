/*
 * On entry, the bear turns on the spot toward the first path point, then a LeanTween move carries
 * it along the path while a walk loop plays. While walking it may stop to wave at the panda. The
 * tween is paused, the body turns to the player, and the wave plays until WaveFinished is called;
 * then the body turns back and the tween resumes. When the tween completes, the bear holds out its
 * hand and the bird is snapped onto it. After the waiting clip, the bird is parented to the hand
 * and the state reports finished.
 */
using UnityEngine;
using System.Collections;

public class BearStateGoingPlayBird : BearAnimalState {

	public Transform bearHandForBird;
	public BearBirdAnimManager birdAnimationManager;
	public Transform handLeanTweanPoint;

	public LeanTweenPath leanTweanPath;
	public GameObject bearGameObject;

	public float leanTweenSpeed, leanTweenRotationSpeed, leanTweenDuration;
	
	public GameObject body;
	AnimationSequence animationSequence;

	// Whether or not to play the animation loop
	Transform birdTransform;
	bool canPlay;
	bool isRotatedTowardsPath;
	public Transform bearTransform;
	Quaternion bearLastRotation;
	Transform pandaTransform;

	Vector3 defaultRotation;

	bool rotatedTowardsTweenStart;

	bool canWave;

	Vector3 defaultPosForPath1stPoint;

	bool isHoldingHand;

	protected override void Awake () {
		base.Awake();

		EnterState =  StartingState;
		// The first path point is overwritten with the bear's position on every run, so its
		// authored local position is saved here and restored on entry.
		defaultPosForPath1stPoint = leanTweanPath.pts[0].localPosition;
	}

	public override void InterruptState() {
		modelAnimationSequence.Stop();
		modelAnimator.Play("EmptyState");

		base.InterruptState();
	}

	IEnumerator StartingState(){
		canWave = false;
		leanTweanPath.pts[0].localPosition = defaultPosForPath1stPoint;
		yield return StartCoroutine(RotateTowardsBird());
		StartCoroutine(TransitionToBird());
	}
	
	IEnumerator TransitionToBird(){
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "LeanTweanCompletedGoingBird";
		param.onCompleteTarget = gameObject;
		param.orientToPath = true;

		// Starting the path at the bear's current position keeps the move tween from jumping at
		// its start.
		leanTweanPath.pts[0].position = bearGameObject.transform.position;

		// On completion, LeanTween calls LeanTweanCompletedGoingBird on this object by the name
		// set above, and that call ends the walking loop.
		LeanTween.move(bearGameObject, leanTweanPath.vec3, leanTweenDuration, param.ToHash());
		StartCoroutine(WalkingAnimation());
		yield break;
	}

	IEnumerator RotateTowardsBird(){

		modelAnimationSequence.Stop();
		modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10.0f);
		modelAnimationSequence.PlaySequence();
		
		while(true){
			// The turn ends once RotateTowards returns the same quaternion as the frame before,
			// meaning the bear already faces the target.
			Quaternion newDir = Quaternion.LookRotation(leanTweanPath.pts[0].position - bearTransform.position);
			newDir = Quaternion.RotateTowards(bearTransform.rotation, 
			                                  newDir, 
			                                  Time.deltaTime * leanTweenRotationSpeed);
			
			bearTransform.rotation = newDir;
			
			if (newDir == bearLastRotation){
				yield break;
			}
			
			bearLastRotation = newDir;
			yield return null;
		}

	}
	
	IEnumerator RotateTowardsPanda(){

		modelAnimationSequence.Stop();
		modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10.0f);
		modelAnimationSequence.PlaySequence();

		while(true){
			Quaternion newDir = Quaternion.LookRotation(pandaTransform.position - body.transform.position);
			
			newDir = Quaternion.RotateTowards(body.transform.rotation, 
			                                  newDir, 
			                                  Time.deltaTime * leanTweenRotationSpeed);
			
			body.transform.rotation = newDir;
			
			if (newDir == bearLastRotation){
				yield break;
			}
			bearLastRotation = newDir;
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator RotateBackToPath(Quaternion target){

		modelAnimationSequence.Stop();
		modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10.0f);
		modelAnimationSequence.PlaySequence();

		while(true){
			body.transform.rotation = Quaternion.RotateTowards(body.transform.rotation, target, Time.deltaTime * leanTweenRotationSpeed);
			if(body.transform.rotation == target){
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public override void WaveAtPanda(){
		// Does nothing unless waving is allowed now and the state machine is waiting for a wave.
		// StopAllCoroutines halts the walking loop, and the wave coroutine starts that loop again
		// afterwards.
		if(!canWave || !GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda){
			return;
		}
		StopAllCoroutines();
		if(pandaTransform == null){
			// The player transform is looked up by its "Player" tag once and then cached.
			pandaTransform = GameObject.FindGameObjectWithTag("Player").transform;
		}
		StartCoroutine("WaveAtPandaCoroutine");
	}
	
	bool isWaving;
	IEnumerator WaveAtPandaCoroutine(){
		GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda = false;
		LeanTween.pause(bearGameObject);
		
		// The body's heading is saved so RotateBackToPath can return it to the path direction
		// after the wave.
		Quaternion rotation = body.transform.rotation;
		
		yield return StartCoroutine(RotateTowardsPanda());
		AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine.HasWaved();
		modelAnimationSequence.Pause();
		modelAnimator.CrossFade("BearShovelWave", 0.2f);
		isWaving = true;
		// Holds here until WaveFinished clears isWaving, so the wave lasts as long as that call
		// takes to arrive.
		while(isWaving){
			yield return null;
		}
		yield return StartCoroutine(RotateBackToPath(rotation));
		LeanTween.resume(bearGameObject);
		StartCoroutine(WalkingAnimation());
		yield break;
	}
	
	public void WaveFinished(){
		isWaving = false;
	}
	
	IEnumerator WalkingAnimation(){
		canWave = true;
		canPlay = true;
		modelAnimationSequence.AddLoopingAnimation("BearWalk", 0.2f, Mathf.Infinity);
		modelAnimationSequence.PlaySequence();
		
		// canPlay is cleared only by the tween's completion callback. Until then, each frame gives
		// the bear a chance to wave.
		while(canPlay){
			if(GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda){
				WaveAtPanda();
			}
			yield return null;
		}
		// Finished tween, play holding animation
		isHoldingHand = true;
		canWave = false;
		modelAnimationSequence.Stop();
		// The walk has ended and canWave is now false, so no wave can break into the hand-out and
		// wait clips.
		modelAnimationSequence.AddOnceAnimation("BearHoldOutHand", "OnBearHoldOutHandFinished", 0.2f, 0.0f);
		modelAnimationSequence.PlaySequence();
		
		while(modelAnimationSequence.isRunning){
			yield return null;
		}
		
		birdAnimationManager.StartFlying(bearHandForBird);
		modelAnimationSequence.AddOnceAnimation("BearWaitBird", "OnBearWaitBirdFinished", 0.0f, 0.0f);
		modelAnimationSequence.PlaySequence();
		// isRunning is forced true so the loop below waits until the sequence itself clears it.
		modelAnimationSequence.isRunning = true;
		while(modelAnimationSequence.isRunning){
			yield return null;
		}
		BirdInHand();
	}
	
	
	
	public void LeanTweanCompletedGoingBird(){
		
		canPlay = false;
		modelAnimationSequence.Stop();
	}
	public void BirdInHand(){
		// Parents the bird to the hand at zero local offset and resets its world rotation. It then
		// stops every coroutine of this state before reporting the state finished.
		birdTransform = birdAnimationManager.myTransform;
		birdTransform.parent = bearHandForBird;
		birdTransform.localPosition = Vector3.zero;
		birdTransform.rotation = Quaternion.identity;
		canWave = true;
		rotatedTowardsTweenStart = false;
		StopAllCoroutines();
		SendStateFinishEvent();
	}
}
