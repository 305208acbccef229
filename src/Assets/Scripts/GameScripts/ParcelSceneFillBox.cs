using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the fill-box scene: slides the box in, lowers the machine with a bounce, raises it when the
/// box is full, and hands over to the stamp scene.
/// </summary>
public class ParcelSceneFillBox : IPostmanScene
{
	
	public static ParcelSceneFillBox instance;
	
	public FillBoxSceneManager fillboxSceneManager;

	public Camera sceneCamera;

	public FillableBoxGenerator fillableBoxGenerator;
	
	public FillableBoxLidCreator fillableBoxLidCreator;
	
	/// <summary>
	/// Position that empty leverage occupies - fits visualy with box
	/// </summary>
	public Vector3 inactivePos;
	
	/// <summary>
	/// Speed for returning leverage back to default rotation
	/// </summary>
	public float bumpTo0Speed;
	
	/// <summary>
	/// Wiggling speed through which a lever wiggles for box wiggle to attract attention
	/// </summary>
	public float wiggleSpeed;
	
	/// <summary>
	/// How many shakes should be done until finding it's place
	/// </summary>
	public float wiggleTimeRequirement;
	
	/// <summary>
	/// Distance of wiggle
	/// </summary>
	public float wigglePosDiff;
	
	/// <summary>
	/// The transform object that is to be moved
	/// </summary>
	public Transform transformToMove;
	
	/// <summary>
	/// A Y position in centimeters that is a limit for when to make the scene ended - go the next one
	/// </summary>
	public float nextSceneLimitY;
	
	/// <summary>
	/// Height from which the box drops
	/// </summary>
	public float heightYForDrop;
	
	/// <summary>
	/// The fillable box position.
	/// </summary>
	public Transform fillableBoxPosition;
	
	/// <summary>
	/// The fillable box path.
	/// </summary>
	public LeanTweenPath fillableBoxPath;
	
	/// <summary>
	/// The lid path.
	/// </summary>
	public LeanTweenPath lidPath;
	
	/// <summary>
	/// The box slide time.
	/// </summary>
	
	public float boxSlideTime;
	
	/// <summary>
	/// The box slide delay.
	/// </summary>
	
	public float boxSlideDelay;
	
	/// <summary>
	/// if box is full = true
	/// </summary>
	public bool boxIsFull;
	
	/// <summary>
	/// The default position of leverage
	/// </summary>
	Vector3 defaultPos;
	
	/// <summary>
	/// Describes how many cycles was wiggling of the box done
	/// </summary>
	int wiggleTime;
	
	/// <summary>
	/// Custom 3d class type to send it over
	/// </summary>
	CustomVector3 customVector;
	
	/// <summary>
	/// Describes how many cycles was wiggling of the box done - another integer needed, when reseting values - not mutch time
	/// </summary>
	int wiggleBoxTime;
	
	/// <summary>
	/// Used to determine if leverage is going down or not
	/// </summary>
	bool isDown;
	
	/// <summary>
	/// Used to determine if next scene was called in order to not call it twice
	/// </summary>
	bool nextSceneCalled;
	
	/// <summary>
	/// The parcel fillable box
	/// </summary>
	GameObject parcelFillableBoxObject;
	
	/// <summary>
	/// The default lid parent transform
	/// </summary>
	Transform defaultLidParent;
	
	/// <summary>
	/// The lid manager component that contains all the data needed for box lid functionality
	/// </summary>
	FillableLidManager boxLidManager;
	
	/// <summary>
	/// Determine weither scene has started - try to minimize invokation of wiggle attention
	/// </summary>
	bool sceneStarted;
	
	/// <summary>
	/// This defauls are used in order to get to the initial wiggle of the box
	/// </summary>
	float defaultWigglePosDiff; 
	float defaultWiggleSpeed;
	
	// Use this for initialization
	void Start ()
	{
		instance = this;
		// The machine's working position is cached, then it is parked out of view until the box
		// arrives.
		defaultPos = transformToMove.localPosition;
		transformToMove.localPosition = inactivePos;
		customVector = new CustomVector3();
		// MoveDown halves the speed and shrinks the distance on every bounce, so the inspector
		// values are kept here and restored at its start.
		defaultWiggleSpeed = wiggleSpeed;
		defaultWigglePosDiff = wigglePosDiff;
	}
	
	/// <summary>
	/// Initializes the scene.
	/// </summary>
	public override void InitializeScene (){
		InitializeFillableBox ();
		fillboxSceneManager.StartTheSystem (this);
	}
	
	/// <summary>
	/// Initializes the fillable box.
	/// </summary>
	void InitializeFillableBox ()
	{
		// The box type and the gift type come from the parcel being created.
		FillableBox fillableBox = fillableBoxGenerator.GenerateFillableBox (MinigamesManager.minigamesManager.parcelInCreation.parcelBox.boxType);
		fillableBox.lidManager.Setup(fillableBoxLidCreator.targetPos, fillableBoxLidCreator.spawnPos, fillableBoxLidCreator.targetPosOnTop, lidPath);
		boxLidManager = fillableBox.lidManager;
		defaultLidParent = boxLidManager.transform.parent;
		// The lid travels under this object during the slide and is given back its own parent in
		// OnBoxAnimationFinished.
		boxLidManager.transform.parent = transform;
		ParcelGift gift = MailFactory.mailFactory.GenerateGift (MinigamesManager.minigamesManager.parcelInCreation.parcelGift.giftType);
		gift.PlaceInFillableBox(fillableBox.giftPosition);
		parcelFillableBoxObject = fillableBox.gameObject;
		
		// The box stays hidden until MoveTheBox, and the lid stays unusable until the machine is
		// down.
		parcelFillableBoxObject.SetActive(false);
		boxLidManager.enabled = false;
		MinigamesManager.minigamesManager.currentFillableBox = fillableBox;
		
		// Keeps a second initialization from scheduling another slide. OnBoxFull and ResetScene
		// clear the flag.
		if (!sceneStarted)
		{
			sceneStarted = true;
			Invoke("MoveTheBox", boxSlideDelay);
		}
		boxIsFull = false;
	}
	
	/// <summary>
	/// This part doesn't actually start the scene, but moves the box on the table and activates the box content, thouth scene starts form 'ResetValues()' method
	/// </summary>
	public override void StartScene (){
	}
	
	/// <summary>
	/// Moves the box - another effect to attract some attention
	/// </summary>
	public void MoveTheBox ()
	{
		LeanTweenParams param = new LeanTweenParams();
		param.orientToPath = false;
		param.onComplete = "OnBoxAnimationFinished";
		param.onCompleteTarget = gameObject;
		param.easeType = LeanTweenType.easeOutQuad;
		
		
		// The shared path is rewritten each time so it runs from wherever the box spawned to the
		// table spot.
		fillableBoxPath.pts[0].position = parcelFillableBoxObject.transform.position;
		parcelFillableBoxObject.SetActive(true);
		fillableBoxPath.pts[fillableBoxPath.pts.Length -1].position = fillableBoxPosition.position;
		LeanTween.move(parcelFillableBoxObject, fillableBoxPath.vec3, boxSlideTime, param.ToHash());
		// The drop sound starts 0.3 s before the slide ends.
		Invoke ("PlayBoxSound", boxSlideTime - 0.3f);
	}
	
	private void PlayBoxSound()
	{
		SoundManager.PlayOneShot("BoxDropOnTable");
	}               
	
	/// <summary>
	/// Happens when box animation is completed.
	/// </summary>
	void OnBoxAnimationFinished()
	{
		boxLidManager.transform.parent = defaultLidParent;
		// The machine is lifted to the drop height so MoveDown can lower it onto the box.
		transformToMove.localPosition = new Vector3 (transformToMove.localPosition.x, heightYForDrop, transformToMove.localPosition.z);
		StartCoroutine(MoveDown());
	}
	
	/// <summary>
	/// Generate box on move down finished.
	/// </summary>
	public void OnMoveDownFinished ()
	{
		fillboxSceneManager.Run ();
		boxLidManager.enabled = true;
		FillBoxLeverageRotator.instance.SceneStart ();
	}
	
	/// <summary>
	/// Happens when box is full
	/// </summary>
	public void OnBoxFull ()
	{
		StartCoroutine(MoveUp());
		sceneStarted = false;
		// boxIsFull stops the lever from restarting its attention wiggle on release.
		boxIsFull = true;
	}
	
	/// <summary>
	/// Moves the up - call when box is full
	/// </summary>
	/// <returns>
	/// One second animation of leverage in default position.
	/// IEnumerator request type
	/// </returns>
	IEnumerator MoveUp ()
	{
		yield return new WaitForSeconds(1f);
		customVector = new CustomVector3(transformToMove.localPosition);
		while (customVector.y < inactivePos.y)
		{
			// Rises at bumpTo0Speed units per second. The last step can overshoot, so the position
			// snaps to inactivePos afterwards.
			customVector.y += bumpTo0Speed * Time.deltaTime;
			transformToMove.localPosition = customVector.GetVector();
			yield return new WaitForSeconds(Time.deltaTime);
		}

		transformToMove.localPosition = inactivePos;
	}
	
	/// <summary>
	/// Exit current scene point ,and make it call the next scene.
	/// </summary>
	public void GoToTheNextScene ()
	{
		SceneStepManager.sceneStepManager.GoToScene(SceneType.ParcelSceneStickStamp, TransitionType.Gradually, 2);
	}
	
	
	
	/// <summary>
	/// Moves the down - essential first animation
	/// </summary>
	/// <returns>
	/// The down chain animation -> leverage moving down wiggling to box from instructor to players
	/// </returns>
	IEnumerator MoveDown ()
	{
		SoundManager.PlayWithInspectorVolume("fillingBoxMachineDown");
		wigglePosDiff = defaultWigglePosDiff;
		wiggleSpeed = defaultWiggleSpeed;
		fillboxSceneManager.ActivateGlassContent();
		wiggleBoxTime = 0;
		customVector = new CustomVector3(transformToMove.localPosition);
		// The machine descends to its working height before the bounce starts.
		while (customVector.y > defaultPos.y)
		{
			customVector.y -= bumpTo0Speed * Time.deltaTime;
			transformToMove.localPosition = customVector.GetVector();
			yield return null;	
		}
		isDown = false;
		while (wiggleBoxTime != wiggleTimeRequirement)
		{
			if (!isDown)
			{
				customVector.y -= wiggleSpeed	* Time.deltaTime;
				transformToMove.localPosition = customVector.GetVector();
				if (customVector.y <= defaultPos.y - wigglePosDiff)
				{
					isDown = true;
					wiggleBoxTime ++;
					// Each swing halves the speed and removes a share of the distance. With
					// wiggleSpeed 8, wigglePosDiff 4 and wiggleTimeRequirement 4, the speed goes
					// 8, 4, 2 and the distance goes 4, 3, 2.25.
					wiggleSpeed = wiggleSpeed - (wiggleSpeed / 2);
					wigglePosDiff = wigglePosDiff - (wigglePosDiff / wiggleTimeRequirement);
				}
			} else
			{
				customVector.y += wiggleSpeed * Time.deltaTime;
				transformToMove.localPosition = customVector.GetVector();
				if (customVector.y >= defaultPos.y + wigglePosDiff)
				{
					isDown = false;
					wiggleBoxTime ++;
					wiggleSpeed = wiggleSpeed - (wiggleSpeed / 2);
					wigglePosDiff = wigglePosDiff - (wigglePosDiff / wiggleTimeRequirement);
				}
			}
			
			yield return null;
		}
		
		// MoveTowards lands exactly on defaultPos, so this exact comparison ends the loop.
		while (transformToMove.localPosition != defaultPos)
		{
			transformToMove.localPosition = Vector3.MoveTowards(transformToMove.localPosition, defaultPos, wiggleSpeed * Time.deltaTime);
			yield return null;
		}
		
		// The fill may only start once the machine is at rest: particles run, the lid can be
		// dragged, and the lever accepts touches.
		fillboxSceneManager.Run ();
		boxLidManager.enabled = true;
		FillBoxLeverageRotator.instance.SceneStart ();
	}

	/// <summary>
	/// Returns the type of the scene.
	/// </summary>
	/// <returns>
	/// The scene type.
	/// </returns>
	public override SceneType GetSceneType (){
		return SceneType.ParcelSceneFillBoxTest;
	}
	
	/// <summary>
	/// Returns the camera.
	/// </summary>
	/// <returns>
	/// The camera.
	/// </returns>
	public override Camera GetCamera (){
		return sceneCamera;
	}

	/// <summary>
	/// Resets the scene.
	/// </summary>
	public override void ResetScene ()
	{
		base.ResetScene ();
		StopAllCoroutines ();
		transformToMove.localPosition = inactivePos;
		// The lid is destroyed on its own because it may not be a child of the box at this point.
		if (parcelFillableBoxObject != null)
			Destroy (parcelFillableBoxObject);
		if (boxLidManager != null)
			Destroy (boxLidManager.gameObject);
		// fillboxSceneManager.ResetScene also resets the lever.
		fillboxSceneManager.ResetScene();
		sceneStarted = false;
	}
}
