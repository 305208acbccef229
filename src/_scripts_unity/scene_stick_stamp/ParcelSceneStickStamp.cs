/*
 * Runs the stamp-sticking step. The parcel box or postcard falls onto a scale, the player drags a
 * stamp to Toto's mouth, and the stamp appears on the deliverable. After Toto's happy reaction,
 * the deliverable goes into the bag and the scene moves on. InitializeScene subscribes to
 * StampToStick's events and builds the stamp, and StartScene chooses box or postcard from
 * isParcelMinigame. Tween callbacks named by string (OnDeliverableOnScale, OnStampReady) and
 * Invoke chains drive the rest, and ResetScene undoes the subscriptions, tweens and spawned
 * objects.
 */
using UnityEngine;

public class ParcelSceneStickStamp : IPostmanScene
{
    public Camera 		sceneCamera;
	
	public Panda		panda;
	public Toto 		toto;
	
	public Transform	boxFallOrigin;
	public Transform	scaleTop;
	public Transform	scaleTopPostcard;
	
	public Animator 	scaleAnimator;
	
	public ParcelSceneFillBox 	parcelSceneFillBox;
	
	public StampToStick 		stampToStick;
	
	Vector3 					stampToStickOriginalPosition;
	Quaternion					stampToStickOriginalRotation;
	
	bool						TotoSlickedTheStamp;
	
	ParcelBox					box;
	Postcard					postcard;
	
	bool						isParcelMinigame;

    public override void InitializeScene ()
    {
        // The drag handlers added here are removed in ResetScene, HandleOnStampOnMouth and
        // HandleOnTotoFinishHappyFinished; removing a handler that is not attached does nothing in
        // C#.
        stampToStick.OnStampStartDrag 			+= HandleOnStampStartDrag;
        stampToStick.OnStampStopDrag 			+= HandleOnStampStopDrag;
        
        // We put the scale in out mode
        scaleAnimator.Play("OutScaleIdle");
        
        // Remove previous potential left-overs
        MinigamesManager.minigamesManager.RemovePreviousDeliverableFromScale();
        
        // Read once here; every later choice between box and postcard uses this flag.
        isParcelMinigame = MinigamesManager.minigamesManager.minigameSelected == MinigameType.ParcelMinigame;

        // Attached separately from the drag events; its handler detaches all three events once
        // Toto licks the stamp.
        stampToStick.OnStampOnMouth 			+= HandleOnStampOnMouth;
        
        // A static setting shared by all input detectors; it is set here and restored to false
        // both when Toto finishes and in ResetScene.
        UnityInputDetectorBehaviour.considerOnlyColliderWithScriptAttached 	= true;
        TotoSlickedTheStamp													= false;
        
        stampToStick.GenerateStamp(MinigamesManager.minigamesManager.animalSelected);
        
        toto.StartStampGame();
        toto.LookAtTarget(stampToStick.transform, 12f, 6f);
        toto.ActivateClickable();
        
        panda.HidePanda();
    }

    public override void StartScene ()
    {
        if (isParcelMinigame)
        {
            // Marks the stamp on the parcel being built, then destroys the fillable box from the
            // previous step before a fresh box is generated to fall onto the scale.
            MinigamesManager.minigamesManager.parcelInCreation.parcelBox.DisplayStamp(stampToStick.stamp.animalType);
            
            Destroy(MinigamesManager.minigamesManager.currentFillableBox.gameObject);
        
            BoxAppear();
        }
        else
            PostcardAppear();
    }
    
    public override void ResetScene()
    {
        base.ResetScene();
        
        parcelSceneFillBox.ResetScene();
        panda.ShowPanda();

        UnityInputDetectorBehaviour.considerOnlyColliderWithScriptAttached = false;
		
		MinigamesManager.minigamesManager.DeleteDeliverableFromScale();
		
		// Box and postcard are set only by their appear method, so each is cleaned up only if it
		// exists; its tweens are cancelled before Destroy so none keep driving a destroyed object.
		if(box != null){
			LeanTween.cancel(box.boxStamp.gameObject);
			LeanTween.cancel(box.gameObject);
			Destroy(box.gameObject);
		}
		if(postcard != null){
			LeanTween.cancel(postcard.postcardModel.stamp.gameObject);
			LeanTween.cancel(postcard.gameObject);
			Destroy(postcard.gameObject);
		}
        
        // Stops pending StartHint calls and the Toto gaze loop, all of which were scheduled with
        // Invoke.
        CancelInvoke();
        
        stampToStick.OnStampOnMouth 	-= HandleOnStampOnMouth;
        
        stampToStick.Reset();
        
        toto.OnTotoFinishHappyFinished 	-= HandleOnTotoFinishHappyFinished;

        toto.LookAtTarget(Camera.main.transform, 12f, 6f);
        
        scaleAnimator.Play("OutScaleIdle");
        
        stampToStick.OnStampStartDrag 	-= HandleOnStampStartDrag;
        stampToStick.OnStampStopDrag 	-= HandleOnStampStopDrag;
    }
	
	void BoxAppear(){
		
		// The box is built from the box type of the parcel in creation; when its fall tween ends,
		// LeanTween calls OnDeliverableOnScale on this GameObject by name.
		box = MailFactory.mailFactory.GenerateBox(MinigamesManager.minigamesManager.parcelInCreation.parcelBox.boxType);
		
		// Storing the object with a global access
        MinigamesManager.minigamesManager.deliverableOnScale = box.transform;
        
        // Box position settings
        box.transform.position 		= boxFallOrigin.position;
        box.transform.rotation 		= boxFallOrigin.rotation;
        box.transform.localScale	= new Vector3(2.26f, 2.26f, 2.26f);
        
        box.ChangeLidPosToClosed();
        
        // Sliding tween
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete 			= "OnDeliverableOnScale";
        tweenParams.onCompleteTarget 	= this.gameObject;
        tweenParams.easeType			= LeanTweenType.easeInCubic;
        
        LeanTween.move(box.gameObject, scaleTop.position, 0.5f, tweenParams.ToHash());	
	}
	
	void PostcardAppear(){

        postcard = MinigamesManager.minigamesManager.postcardInCreation;
		
		PostcardModel model = postcard.postcardModel;

        // Storing the object with a global access
        MinigamesManager.minigamesManager.deliverableOnScale = model.transform;

        // Postcard position settings
        model.transform.position 		= boxFallOrigin.position;
        model.transform.rotation 		= boxFallOrigin.rotation;
        // Adds 90 degrees on x after copying boxFallOrigin's rotation; the rotate tween below then
        // turns the card to scaleTopPostcard's rotation.
        model.transform.Rotate(90, 0, 0);
        model.transform.localScale		= new Vector3(0.8f, 0.8f, 0.8f);

        // Sliding tween
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete 			= "OnDeliverableOnScale";
        tweenParams.onCompleteTarget 	= this.gameObject;
        tweenParams.easeType			= LeanTweenType.easeInCubic;

        LeanTween.move(model.gameObject, scaleTopPostcard.position, 0.5f, tweenParams.ToHash());
        // The rotate tween has no callback; the move tween, which also lasts 0.5 s, reports the
        // arrival.
        LeanTween.rotate(model.gameObject, scaleTopPostcard.rotation.eulerAngles, 0.5f);
	}

	// Fired when the deliverable has reached the scale
    void OnDeliverableOnScale()
    {
        // Place the box on the scale
        if(isParcelMinigame){
            // Parenting to scaleTop makes the deliverable follow the scale's GiftDown or CardDown
            // animation.
            box.transform.parent = scaleTop;
            scaleAnimator.Play("GiftDown");   
        }
        // Place the postcard on the scale
        else{
            postcard.postcardModel.transform.parent = scaleTop;
            scaleAnimator.Play("CardDown");
        }

        // Play the sound scale
        SoundManager.PlayOneShot("Scale");

        // Our stamp is now usable
        stampToStick.ActivateDraggableStamp();

        // Start the hint
        Invoke("StartHint", 5f);
        
        // Toto watches us first, then the stamp
        Invoke("TotoWatchUserThenStamp", 1f);
    }

    // Toto watches user
    void TotoWatchUserThenStamp()
    {
        // This method and TotoWatchStampThenUser Invoke each other: Toto looks at the user for 1
        // s, then at the stamp, looping until a CancelInvoke.
        toto.StopLookAtTarget();
        toto.LookAtTarget(Camera.main.transform, 3, 1.5f);
        Invoke("TotoWatchStampThenUser", 1f);
    }

    // Toto watch stamp
    void TotoWatchStampThenUser()
    {
        toto.StopLookAtTarget();
        toto.LookAtTarget(stampToStick.transform, 3, 1.5f);
        // The time spent watching the stamp is a whole number of seconds taken from
        // BetterRandomInt(2, 4).
        Invoke("TotoWatchUserThenStamp", Mathf2.BetterRandomInt(2, 4));
    }

    void HandleOnStampStopDrag(StampToStick stampToStick)
    {
        // Change Toto's actions
        toto.StopWaitStamp();
        // Restarts the gaze loop that HandleOnStampStartDrag cancelled.
        TotoWatchUserThenStamp();
        toto.ActivateClickable();
        
        // We restart a hint
        Invoke("StartHint", 4f);
        
        // Wen bring the stamp back to the originial position
        stampToStick.BackToOriginalPosition();
    }
    
    /// <summary>
    /// CancelInvoke stops both the pending hint and the gaze loop, so during a drag Toto only
    /// tracks the stamp.
    /// </summary>
    void HandleOnStampStartDrag(StampToStick stampToStick)
    {
        // When the drag stamp grabbed we cancel event
        CancelInvoke();

        // Set Toto actions
        toto.WaitStamp();
        toto.StopLookAtTarget();
        toto.LookAtTarget(stampToStick.transform, 12f, 6f);
        toto.DeactivateClickable();
        
        // Stop the hint
        StopHint();
    }
    
    void HandleOnStampOnMouth (StampToStick stampToStick)
    {
        // Detaching all three events first means a later drag end no longer sends the stamp back
        // or restarts the hint.
        toto.LickStamp();
        
        // We detach handles
        stampToStick.OnStampOnMouth 	-= HandleOnStampOnMouth;
        stampToStick.OnStampStartDrag 	-= HandleOnStampStartDrag;
        stampToStick.OnStampStopDrag 	-= HandleOnStampStopDrag;
        
        // The stamp is not usable anymore
        stampToStick.DeactivateDraggableStamp();

        // Place the stamp on the deliverable
        if(isParcelMinigame)
            PlaceStampOnBox();
        else
            PlaceStampOnPostcard();
    }

    void PlaceStampOnPostcard()
    {
        DragStampDissappear();
        StampAppearOnPostcard();
    }

    void PlaceStampOnBox()
    {
        DragStampDissappear();
        StampAppearOnBox();
    }
    
    void DragStampDissappear()
    {
        stampToStick.ShrinkStamp();
    }
    
    void StampAppearOnBox ()
    {
        box.DisplayStamp(stampToStick.stamp.animalType);

        // Pop animation for the stamp
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete 			= "OnStampReady";
        tweenParams.onCompleteTarget 	= this.gameObject;
        tweenParams.delay				= 0.3f;
        tweenParams.easeType			= LeanTweenType.easeOutBounce;

        // Starting from zero scale lets the bounce tween pop the stamp up to 0.4 after a 0.3 s
        // delay; the sound Invoke at 0.4 s lands 0.1 s into that pop.
        box.boxStamp.transform.localScale = Vector3.zero;

        LeanTween.scale(box.boxStamp.gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.5f, tweenParams.ToHash());

        // We wait to play the stamp sound
        Invoke("PlayStampSound", 0.4f);
    }

    void StampAppearOnPostcard()
    {
        PostcardModel model = postcard.postcardModel;
        
        model.DisplayStamp(stampToStick.stamp.animalType);

        // Pop animation for the stamp
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete          = "OnStampReady";
        tweenParams.onCompleteTarget    = this.gameObject;
        tweenParams.delay               = 0.3f;
        tweenParams.easeType            = LeanTweenType.easeOutBounce;

        model.stamp.transform.localScale = Vector3.zero;

        LeanTween.scale(model.stamp.gameObject, new Vector3(1f, 1f, 1f), 0.5f, tweenParams.ToHash());

        // On the postcard the sound plays at once, not after a delay.
        PlayStampSound();
    }

    void PlayStampSound()
    {
        SoundManager.PlayOneShot("Stamp");
    }

    void OnStampReady ()
    {
        // Clears any leftover Invoke, including the gaze loop, before Toto turns to the camera.
        CancelInvoke();
        
        // Subscribed only at this point so that the end of Toto's happy animation finishes this
        // run; the handler removes itself.
        toto.OnTotoFinishHappyFinished 	+= HandleOnTotoFinishHappyFinished;

        toto.StopLookAtTarget();
        toto.LookAtTarget(Camera.main.transform, 12, 6);
        
        toto.GetHappy();
    }
    
    void HandleOnTotoFinishHappyFinished ()
    {
        toto.OnTotoFinishHappyFinished 	-= HandleOnTotoFinishHappyFinished;

        // Adds parcelInCreation or postcardInCreation to the bag, depending on the flag.
        if(isParcelMinigame)
		    Bag.bag.AddDeliverable(MinigamesManager.minigamesManager.parcelInCreation);
		else
            Bag.bag.AddDeliverable(MinigamesManager.minigamesManager.postcardInCreation);

		UnityInputDetectorBehaviour.considerOnlyColliderWithScriptAttached 	= false;

        scaleAnimator.Play("OutScaleIdle");
        
        stampToStick.Reset();
        
        panda.ShowPanda();
        
        // When the bag count equals PostmanManager.maxCountAdressee, the game leaves the post
        // office; otherwise it goes back to the post office for the next deliverable.
        if(Bag.bag.deliverableList.Count == PostmanManager.maxCountAdressee)
        {
            SceneStepManager.sceneStepManager.GoToScene(SceneType.LeavePostofficeScene, TransitionType.Gradually, 1f);
        }
        else
        {
            // Back to the post office scene
            SceneStepManager.sceneStepManager.GoToScene(SceneType.PostofficeScene, TransitionType.Gradually, 1f);
        }
        
        stampToStick.OnStampStartDrag 	-= HandleOnStampStartDrag;
        stampToStick.OnStampStopDrag 	-= HandleOnStampStopDrag;
    }

    void StartHint ()
    {
        stampToStick.StartHint();
    }

    void StopHint ()
    {
        stampToStick.StopHint();
    }
	
	public override SceneType GetSceneType ()
    {
        return SceneType.ParcelSceneStickStamp;
    }

    public override Camera GetCamera()
    {
        return sceneCamera;
    }
}
