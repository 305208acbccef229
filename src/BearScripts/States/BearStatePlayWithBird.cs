/*
 * On entry, the bear plays a random run of whistling clips with the bird on its hand. It then
 * plays a fly-back clip while the bird flies off; afterwards the bird returns to its nest parent
 * and the state reports finished. A wave request breaks into the whistling. The bird is reparented
 * to a rotation holder and the bear turns to the player. Bear and bird play their wave clips until
 * WaveFinished is called, the bear turns back, and the bird returns to its saved parent. Whistling
 * then starts over. Interrupting the state also resets the bird through its manager.
 */
using UnityEngine;
using System.Collections;
using System;

public class BearStatePlayWithBird : BearAnimalState {

	public BearBirdAnimManager birdAnimationManager;
	public float maximumNumberOfAnimations;

	AnimationSequence animationSequence;
	
	public Transform bodyToRotate;
	public float rotationSpeed;
	public Transform bearTransform;
	public Transform rotationTransformForBird;

	float currentTime;
	float startingTime;

	bool addedShovelAsChild;

	bool canWave = true;

	Transform pandaTransform;
	Quaternion bearLastRotation;
	bool isWaving;

	Transform defaultBirdTransform;

	void Start () {
		base.Awake();
		EnterState =  StartingState;
	}
	
	public override void InterruptState() {
		modelAnimationSequence.Stop();
		modelAnimator.Play("EmptyState");
		base.InterruptState();

		birdAnimationManager.Reset();
	}

	IEnumerator StartingState(){
		yield return StartCoroutine(SingingWithBird());
	}
	
	bool waitingForBirdBackToTree;

	/// <summary>
	/// A pending wave is handled both before and during the whistling. Handling it ends this
	/// coroutine, and the wave coroutine starts it again afterwards.
	/// </summary>
	IEnumerator SingingWithBird(){
		
		// Essa linha é só pro caso do bear ser o ultimo estado do save. Daí como ele demora um pouco pra entrar no estado OnStateReached acaba chamando o wave de novo aqui.
		if(GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda && canWave){
			WaveAtPanda();
			yield break;
		}

		canWave = true;

		AddWhistlingAnimations();
		modelAnimationSequence.PlaySequence();

		while(modelAnimationSequence.isRunning){
			if(GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda && canWave){
				WaveAtPanda();
				yield break;
			}
			yield return null;
		}

		// From here on waving is blocked, so the fly-back runs to its end without a break.
		canWave = false;
		waitingForBirdBackToTree = true;
		birdAnimationManager.PlayFlyAnimation();
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddOnceAnimation("BearBirdBackToTree", "OnBearBirdBackToTreeFinished", 0.1f, 0);
		modelAnimationSequence.PlaySequence();

		while(modelAnimationSequence.isRunning){
			yield return null;
		}

		birdAnimationManager.GoToTheNest();

		SendStateFinishEvent();
		StopAllCoroutines();
	}

	public void OnBearBirdBackToTreeFinished(){
		waitingForBirdBackToTree = false;
	}

	public override void WaveAtPanda(){
		if(!canWave || !GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda){
			return;
		}
		if(pandaTransform == null){
			pandaTransform = GameObject.FindGameObjectWithTag("Player").transform;
		}
		// The bird's current parent is saved so it can be put back after the wave. During the wave
		// the bird is moved onto rotationTransformForBird.
		defaultBirdTransform = birdAnimationManager.myTransform.parent;
		StopAllCoroutines();
		StartCoroutine("WaveAtPandaCoroutine");
	}

	IEnumerator WaveAtPandaCoroutine(){
		GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda = false;

		// Set the transform to the hand
		birdAnimationManager.myTransform.parent = rotationTransformForBird;

		Quaternion rotation = bodyToRotate.rotation;
		yield return StartCoroutine(RotateTowardsPanda());
		AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine.HasWaved();
		modelAnimationSequence.Pause();
		birdAnimationManager.PlayWaving();
		modelAnimator.CrossFade("BearBirdWave", 0.2f);
		isWaving = true;
		while(isWaving){
			yield return null;
		}
		birdAnimationManager.WavingFinished();
		yield return StartCoroutine(RotateBackToPath(rotation));

		birdAnimationManager.myTransform.parent = defaultBirdTransform;
		birdAnimationManager.myTransform.localPosition = Vector3.zero;
		birdAnimationManager.myTransform.localRotation = Quaternion.identity;

		// Whistling starts again by queuing a new random set of clips.
		StartCoroutine(SingingWithBird());
	}

	public void WaveFinished(){
		isWaving = false;
	}


	IEnumerator RotateTowardsPanda(){
		// A zero quaternion does not compare equal to a real rotation, so the loop cannot stop on
		// its first frame because of an old value.
		bearLastRotation = new Quaternion (0, 0, 0, 0);
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddLoopingAnimation("BearRotateWithBird", 0.1f, 10.0f);
		modelAnimationSequence.PlaySequence();

		// The target is read once, so the bear turns to where the player stood when the wave
		// began.
		Vector3 targetPos = pandaTransform.position;

		while(true){
			Quaternion newDir = Quaternion.LookRotation(targetPos - bearTransform.position);
			
			newDir = Quaternion.RotateTowards(bearTransform.rotation, 
			                                  newDir, 
			                                  Time.deltaTime * rotationSpeed);
			
			bearTransform.rotation = newDir;
			
			if (newDir == bearLastRotation){
				yield break;
			}
			bearLastRotation = newDir;
			yield return null;
		}
	}
	
	IEnumerator RotateBackToPath(Quaternion target){
		birdAnimationManager.PlayIdle();
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddLoopingAnimation("BearRotateWithBird", 0.1f, 10.0f);
		modelAnimationSequence.PlaySequence();

		while(true){
			bearTransform.rotation = Quaternion.RotateTowards(bearTransform.rotation, target, Time.deltaTime * rotationSpeed);
			if(bearTransform.rotation == target){
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	void AddWhistlingAnimations(){
		// maximumNumberOfAnimations is a float, so a value such as 3.5 gives four clips, for i =
		// 0, 1, 2 and 3.
		for(int i = 0; i < maximumNumberOfAnimations; i++){
			// With int bounds the maximum is excluded, giving 0 to 999999. The 500000 values from
			// 500000 up pick the normal clip.
			int rndNmb = UnityEngine.Random.Range(0,1000000);
			
			// Each animation has 50% chance of being the normal one
			if(rndNmb >= 500000)
				AddNormalWhistling();
			else
				AddSmoothWhistling();
		}
	}
	
	void AddNormalWhistling(){
		// Normal Whistling sequence
		modelAnimationSequence.AddOnceAnimation("BearWhistlingOne", "OnBearWhistlingOneFinished", 0.2f, 0.0f);
	}
	
	void AddSmoothWhistling(){
		// Smooth Whistling sequence
		modelAnimationSequence.AddOnceAnimation("BearWhistlingTwo","OnBearWhistlingTwoFinished", 0.1f, 0.0f);
	}
	
	public void BirdJump(){
		birdAnimationManager.PlaySmoothAnimation();
	}
	
	public void SmoothAnimationFinished(){
		birdAnimationManager.PlayIdle();
	}
	
	public void BirdWhistling(){
		birdAnimationManager.NormalAnimOnBearHand();
	}
	
	public void BearWhistlingFinished(){
		birdAnimationManager.NormalAnimOnBearHandFinished();
	}
	
	/// <summary>
	/// WaveDisabled and WaveEnabled let outside callers block or allow waving at chosen points
	/// during the whistling.
	/// </summary>
	public void WaveDisabled(){
		canWave = false;
	}
	
	public void WaveEnabled(){
		canWave = true;
	}
	
	/// <summary>
	/// The bird's song comes 1.5 seconds after the bear's. The IsInvoking check stops repeated
	/// calls within that window from queuing a second bird sound.
	/// </summary>
	public void PlaySingingSounds(){
		SoundManager.PlayWithInspectorVolume("bearVoiceSing", "BearInMapSounds", false, 0.0f, 1.0f);
		if(!IsInvoking("BirdDelayPlaySound")){
			Invoke("BirdDelayPlaySound", 1.5f);
		}
	}
	
	void BirdDelayPlaySound(){
		SoundManager.PlayWithInspectorVolume("bearBirdSing", "BearInMapSounds", false, 0.0f, 1.0f);
	}



}
