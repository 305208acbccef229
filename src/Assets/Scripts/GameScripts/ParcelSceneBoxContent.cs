using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Parcel scene box content is component to be on the part of the box that has place for placing gift and stamp. (its content)
/// Basically a content maanger attached to a fullbox prerab to be instantiated
/// </summary>
[RequireComponent (typeof(BoxCollider))]
public class ParcelSceneBoxContent : MonoBehaviour
{
	/// <summary>
	/// The bottom particle system - particle system under the box that pops when particles are activated
	/// </summary>
	public ParticleSystem[] bottomParticleSystem;
	
	/// <summary>
	/// Store the scene manager component from upper particle systems - script that determines if the bucket is full
	/// </summary>
	public FillBoxSceneManager filboxSceneManager;
	
	/// <summary>
	/// Transform of the lid - 
	/// </summary>
	public Transform coverTransform;
	
	/// <summary>
	/// How much time will list for all of the models to be activated (inside of modelPieces List), for delays between activation
	/// </summary>
	public float delayBetweenShowingPieces;
	
	/// <summary>
	/// Max movement time (animation)
	/// </summary>
	public float maxMoveTimeAfterHit;
	
	/// <summary>
	/// How long does it take for box to rescale after the animation
	/// </summary>
	public float coverRescaleTime;
	
	/// <summary>
	/// Lid cover travelling time
	/// </summary>
	public float coverMoveTime;
	
	/// <summary>
	/// Y value inside of box where the lid is closed
	/// </summary>
	public float defaultYForClosedLid;
	
	/// <summary>
	/// How many hits need to be done to gheat maximum animation
	/// </summary>
	public float numberOfParticleHits;

	/// <summary>
	/// Important - component logic depends on this List type. Stores all of the models containing pieces player will hit to fill the box
	/// </summary>
	public List<GameObject> modelPieces = new List<GameObject>();
	
	/// <summary>
	/// Did a particle hit happen - indication variable
	/// </summary>
	public bool wasHitByParticle;

	/// <summary>
	/// Can a piece be shown from inactive children? - has to be true in order to spawn piece from models pieces List
	/// </summary>
	bool canSpawnPiece = true;
	
	/// <summary>
	/// The cached transform.
	/// </summary>
	Transform myTransform;
	
	/// <summary>
	/// The speed in which animation is played
	/// </summary>
	float speed;
	
	/// <summary>
	/// The default local position of the box content
	/// </summary>
	Vector3 defaultPos;
	
	/// <summary>
	/// The last spawned particle system index - needed to not allow two same systems play animation
	/// </summary>
	int lastRandom;
	
	/// <summary>
	/// The animator component
	/// </summary>
	Animator myAnimator;
	
	/// <summary>
	/// Last time the object was hit by particle
	/// 
	/// Optional in this version
	/// </summary>
	float lastHitTime;
	
	/// <summary>
	/// The current animation frame - how many frames is animation playing at the moment
	/// </summary>
	float currentFrame;
	
	/// <summary>
	/// The current animation time - 0.....1 (NormalizedTime) through which the animation is conducted
	/// </summary>
	float currentAnimationTime;
	
	/// <summary>
	/// The places of models pieces List- each model button is placed to shoot in place, this list keeps all of the places needed.
	/// Needed to not allow two models shoot the same button - superfluos appearance of buttons
	/// </summary>
	List<byte> placesOfPieces = new List<byte>();
	
	//Initialize
	void Start ()
	{	
		myTransform = transform;
		defaultPos = myTransform.localPosition;
		// Needs exactly one active object tagged FillBoxManager with a FillBoxSceneManager.
		// FindWithTag returns null otherwise.
		filboxSceneManager = GameObject.FindWithTag("FillBoxManager").GetComponent<FillBoxSceneManager>();
		// Removed in OnDestroy, since the manager outlives each spawned box.
		filboxSceneManager.sceneActivatedEvent += ResetValues;
		AddChildren();
		myAnimator = GetComponent<Animator>();
		// With speed 0 the animator stays on whatever frame MoveUp cross-fades to, so each hit
		// moves it one step forward.
		myAnimator.speed = 0;
	}
	
	/// <summary>
	/// Is triggered whenever another object hit this object (plus has Box collider component)
	/// Basically the logic part
	/// </summary>
	/// <param name='particle'>
	/// collider
	/// </param>
	public void OnParticleCollision (GameObject particle)
	{

		//Won't allow same animations trigered twice
		int rnd = Random.Range (0, 2);
		// Random.Range with ints excludes the max, so rnd is 0 or 1. The loop forces it to
		// alternate from the previous hit.
		while (lastRandom == rnd)
		{
			rnd = Random.Range (0, 2);
		}
		// Needs at least three bottom particle systems, since the index is 0, 1 or 2.
		lastRandom = rnd;
		wasHitByParticle = true;
		
		//Generate random particle system
		bottomParticleSystem[Random.Range (0, 3)].Emit(1);

		//If there are still inactive models (remember all models are in List), spawn from inactive model and move it to correct place, otherwise move this model (the box) up
		if (CheckIfHasInactivePieces ())
		{
			// Hits that arrive during the spawn delay are dropped, not queued.
			if (canSpawnPiece)
				SpawnRandomPiece ();
		} else
		{
			// Once every piece is shown, hits raise the box instead.
			MoveUp ();
			lastHitTime = Time.realtimeSinceStartup;
		}
	}
	
	//Cache clear
	public void OnDestroy ()
	{
		filboxSceneManager.sceneActivatedEvent -= ResetValues;
	}
	
	/// <summary>
	/// Resets the values - needed in case of scene restarting 
	/// </summary>
	public void ResetValues ()
	{
		// Runs on each sceneActivatedEvent so a restarted scene starts from the original position
		// with no pieces shown.
		myTransform.localPosition = defaultPos;
		TurnOffPieces();
		canSpawnPiece = true;
		StopAllCoroutines();
		currentAnimationTime = 0;
	}
	
	/// <summary>
	/// Turns off the pieces. used to determine which models are inactive
	/// </summary>
	void TurnOffPieces ()
	{
		for (int i = 0; i < modelPieces.Count; i++)
		{
			modelPieces[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Checks if there are any inactive pieces - in order to determine what should happen after the hit (what kind of animation should be played)
	/// </summary>
	/// <returns>
	/// Weither there are any inactive pieces left
	/// </returns>
	bool CheckIfHasInactivePieces ()
	{
		for (int i = 0; i < modelPieces.Count; i++)
		{
			// activeInHierarchy also counts a piece as inactive when a parent is inactive.
			if (!modelPieces[i].activeInHierarchy)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Spawns the random piece.
	/// </summary>
	void SpawnRandomPiece ()
	{
		canSpawnPiece = false;
		// Only called while some piece is inactive, so placesOfPieces is expected to be non-empty.
		// Removing the chosen index keeps a piece from being picked twice.
		int rnd = Random.Range (0, placesOfPieces.Count);
		
		//Spawn piece
		modelPieces[placesOfPieces[rnd]].SetActive(true);
		
		//Remove derived place of spot inside of placesOfPieces List
		placesOfPieces.RemoveAt (rnd);
		//Start delay
		StartCoroutine(DelaySpawnAvailability());
	}
	
	/// <summary>
	/// Play the Animation - MoveUp box
	/// </summary>
	public void MoveUp ()
	{
		if (filboxSceneManager.isBucketFull)
			return;
		
		//Play animation
		myAnimator.CrossFade("end", 0, 0, currentAnimationTime);
		
		//Animation indicator for scene - equivalent click particular amount
		currentAnimationTime += 1 / numberOfParticleHits;
		
		//If clicked to play animation more than 1 (encompassing the clicks) stop the animation
		if (currentAnimationTime >= 1)
		{
			// ForceEnd sets isBucketFull, so later hits return at the guard above.
			filboxSceneManager.ForceEnd ();
		}
	}
	
	/// <summary>
	/// Last animation have finished - invok coveranimation
	/// </summary>
	public void CompletedCoverAnim()
	{
		StartCoroutine(CoverDelay());
	}
	
	/// <summary>
	/// Cover dalay.
	/// </summary>
	/// <returns>
	/// Play the-lid moveDown-Animation - request all further awaits
	/// </returns>
	IEnumerator CoverDelay ()
	{
		yield return new WaitForSeconds(0.25f);

		//Start animation
		LeanTweenParams param = new LeanTweenParams ();
		param.easeType = LeanTweenType.easeInBack;
		param.onCompleteTarget = gameObject;
		param.onComplete = "SendCoverAnimationFinished";
		// When the tween finishes, LeanTween calls SendCoverAnimationFinished by name, which moves
		// on to the next scene.
		LeanTween.moveLocalY (coverTransform.gameObject, defaultYForClosedLid, coverMoveTime, param.ToHash ());
		// The sound waits 0.3 s into the cover move so it lines up with the lid landing.
		yield return new WaitForSeconds(0.3f);
		SoundManager.PlayOneShot("LidOnBox");

	}
	
	/// <summary>
	/// Finish scene - go to the next one
	/// </summary>
	public void SendCoverAnimationFinished()
	{
		filboxSceneManager.fillBoxSceneMaster.GoToTheNextScene();
	}
	
	/// <summary>
	/// Delay availability for spawn - inner function
	/// </summary>
	/// <returns>
	/// returns
	/// </returns>
	IEnumerator DelaySpawnAvailability()
	{
		yield return new WaitForSeconds(delayBetweenShowingPieces);
		canSpawnPiece = true;
	}
	
	/// <summary>
	/// Adds the children.
	/// </summary>
	void AddChildren()
	{
		int modelCount = myTransform.childCount;
		// The byte index caps the pieces at 255 children. modelPieces must start empty, because
		// index i is assumed to match the child just added.
		for (byte i = 0; i < modelCount; i++)
		{
			modelPieces.Add(myTransform.GetChild(i).gameObject);
			modelPieces[i].SetActive(false);
			placesOfPieces.Add(i);
		}
	}
	
	/// <summary>
	/// Lids the before fill.
	/// 
	/// In case user doesn't drag the lid down on the button but close it prematurely
	/// </summary>
	public void LidBeforeFill ()
	{
		// Ends the fill first so further hits stop raising the box before the cover closes.
		filboxSceneManager.ForceEndByLid();
		CompletedCoverAnim();
	}
}
