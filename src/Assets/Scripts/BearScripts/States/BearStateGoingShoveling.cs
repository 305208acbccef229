/*
 * On entry, the bear tweens for 0.1 seconds to the path's first vector and steps in place while
 * turning toward that point's authored position. It then walks the path with a LeanTween move. A
 * wave request pauses the tween. The body turns to the player and plays the wave until
 * WaveFinished, then turns back, and walking resumes. When the tween completes, the pick-up-shovel
 * clip plays and then the state reports finished.
 */
using UnityEngine;
using System.Collections;

public class BearStateGoingShoveling : BearAnimalState {
	
	public GameObject bearGameObject;

	public LeanTweenPath leanTweanPath;
	
	public float leanTweenSpeed, leanTweenRotationSpeed, leanTweenDuration;
	
	public GameObject body;
	public Transform pointToLookAtWhileRotating;

	Transform bearTransform;
	Quaternion bearLastRotation;
	Transform pandaTransform;
	
	bool canWave;
	bool isWaving;
	
	Vector3 defaultPosForPath1stPoint;

	protected override void Awake () {
		base.Awake();
		
		EnterState =  StartingState;
		bearTransform = bearGameObject.transform;
		// The world position is captured once here and used as the fixed target of the turn,
		// because pts[0] itself is later overwritten with the bear's position.
		defaultPosForPath1stPoint = leanTweanPath.pts[0].position;
	}

	public override void InterruptState() {
		modelAnimationSequence.Stop();
		modelAnimator.Play("EmptyState");

		base.InterruptState();
	}

	IEnumerator StartingState(){
		canWave = false;
		yield return StartCoroutine(RotateTowardsSnowAndGo());
	}
	
	IEnumerator TransitionToShovel(){
		yield break;
	}
	
	IEnumerator RotateTowardsSnowAndGo(){
		modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.2f, Mathf.Infinity);
		modelAnimationSequence.PlaySequence();

		LeanTween.move(bearGameObject, leanTweanPath.vec3[0], 0.1f, new Hashtable());

		while(true){
			// As in the bird state, the turn ends when RotateTowards returns the same quaternion
			// twice in a row.
			Quaternion newDir = Quaternion.LookRotation(defaultPosForPath1stPoint - bearTransform.position);
			
			newDir = Quaternion.RotateTowards(bearTransform.rotation, 
			                                  newDir, 
			                                  Time.deltaTime * leanTweenRotationSpeed);
			
			// Keeping only the y and w components leaves a rotation about the vertical axis, so
			// the bear turns without tilting.
			bearTransform.rotation = new Quaternion(0, newDir.y, 0, newDir.w);

			if (newDir == bearLastRotation){
				// Once the turn settles, the stepping loop gives way to the walk loop.
				modelAnimationSequence.AddLoopingAnimation("BearWalk", 0.3f, Mathf.Infinity);
				modelAnimationSequence.PlaySequence();
				break;
			}
			
			bearLastRotation = newDir;
			yield return null;
		}

		// Starting the path at the bear's current position keeps the move tween from jumping at
		// its start.
		leanTweanPath.pts[0].position = bearTransform.position;

		// Start moving towards it
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "LeanTweanCompletedGoingShoveling";
		param.onCompleteTarget = gameObject;
			
		LeanTween.move(bearGameObject, leanTweanPath.vec3, leanTweenDuration, param.ToHash());
		// canWave is set only once the move has started. A request that came in during the turn is
		// picked up by the check just below.
		canWave = true;
		if(GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda){
			WaveAtPanda();
		}
		yield break;
	}
	
	IEnumerator RotateTowardsPanda(){
		// A zero quaternion does not compare equal to a real rotation, so a leftover value cannot
		// end the loop on its first frame.
		bearLastRotation = new Quaternion (0, 0, 0, 0);
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10.0f);
		modelAnimationSequence.PlaySequence();

		// The target is read once, so the bear turns toward where the player stood when the wave
		// began, even if the player moves.
		Vector3 targetPos = pandaTransform.position;

		while(true){
			Quaternion newDir = Quaternion.LookRotation(targetPos - body.transform.position);
			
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
		if(!canWave || !GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda){
			return;
		}
		// canWave is cleared at once so further requests are ignored until the wave coroutine
		// finishes and sets it again.
		canWave = false;
		StopAllCoroutines();
		if(pandaTransform == null){
			pandaTransform = GameObject.FindGameObjectWithTag("Player").transform;
		}
		StartCoroutine("WaveAtPandaCoroutine");
	}
	
	IEnumerator WaveAtPandaCoroutine(){
		GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda = false;
		LeanTween.pause(bearGameObject);
		
		// The body's heading is saved so RotateBackToPath can return it to the walking direction
		// afterwards.
		Quaternion rotation = body.transform.rotation;

		yield return StartCoroutine(RotateTowardsPanda());
		AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine.HasWaved();
		modelAnimationSequence.Pause();
		modelAnimator.CrossFade("BearShovelWave", 0.2f);
		isWaving = true;
		while(isWaving){
			yield return null;
		}
		yield return StartCoroutine(RotateBackToPath(rotation));
		LeanTween.resume(bearGameObject);
		canWave = true;
		modelAnimationSequence.AddLoopingAnimation("BearWalk", 0.3f, Mathf.Infinity);
		modelAnimationSequence.PlaySequence();

		// A wave request that arrived during this wave is handled straight away.
		if(GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda){
			WaveAtPanda();
		}
	}
	
	public void WaveFinished(){
		isWaving = false;
	}
	
	/// <summary>
	/// The tween completion callback, named in the parameters passed to LeanTween.move.
	/// </summary>
	public void LeanTweanCompletedGoingShoveling(){
		// Finished tween, pick up the shovel
		canWave = false;
		StartCoroutine(PickUpShovel());
	}

	IEnumerator PickUpShovel(){
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddOnceAnimation("BearPickUpShovel", "OnBearPickUpShovelFinished", 0.2f, 0.0f);
		modelAnimationSequence.PlaySequence();

		// Waits until the pick-up clip's sequence stops running before the state finishes.
		while(modelAnimationSequence.isRunning){
			yield return null;
		}

		StopAllCoroutines();
		SendStateFinishEvent();
	}
}
