/*
 * Runs the delivery scene in which the panda hands a parcel or postcard to an animal.
 * StartCinematic stores the deliverable in static state, loads the animal and cinematic scenes,
 * then fades in. From there each step leads to the next through tween completions, Invoke timers,
 * coroutines and events raised by the panda and animal animators. The static cinematic instance,
 * deliverableForAnimal and playedInGame link the static entry points to the instance steps. The
 * parcel and postcard paths split after the panda's first wave and rejoin at GoodbyeWave, which
 * leads through LeaveScreen and the fade out to EndCinematic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cinematic : MonoBehaviour
{
    #region public members

    /// <summary>
    /// Set by StartCinematic before the scenes load and cleared by OnDestroy of the registered
    /// instance; every later step reads the parcel or postcard from here.
    /// </summary>
    public static IDeliverable deliverableForAnimal;
    
    public FadeScreen fadeScreen;

    public Transform animalPosition;
    // the animal will stop here for the first time / save time to display the eventual reaction animation
    public Transform animalPositionInScreen;
    /// <summary>
    /// The animal starts here, comes back here to fetch a return gift, and leaves to here.
    /// </summary>
    public Transform animalPositionOutScreen;

    public PandaInCinematic pandaInCinematic;
    public Transform pandaPositionOutScreen;
    public Transform pandaEnterPosition;

    /// <summary>
    /// Reparented under the map animal's gift position and played when the gift pops up on the map.
    /// </summary>
    public ParticleDestroyer giftParticle;
    public Animator pandaAnimator;
    public Transform cardPosePositionTransform;

    #endregion

    #region private members

    private AnimalInCinematic animalInCinematic;

    /// <summary>
    /// Set by the first Awake; CinematicLoader polls it, and the static loaded handler uses it to
    /// reach the scene's instance.
    /// </summary>
    static public Cinematic cinematic {get; private set;}
    
    private PostmanAnimal animalInMap;

    /// <summary>
    /// Filled by CheckHasGift; when true, newParcelToSend is the parcel the animal sends back after
    /// discovering its deliverable.
    /// </summary>
    private bool hasNewGift = false;
    private Parcel newParcelToSend;

    public DelayTimesForAnimals DelayTimes;
    
    #endregion

    #region properties

    /// <summary>
    /// True when a Postman level type is loading, meaning the scene runs over the game map; false
    /// when started directly, as by CinematicTester, which skips the map animal lookup, the pausing
    /// and the fade out.
    /// </summary>
    static private bool playedInGame = false;

    public AnimalType CurrentAnimalType { 
        get {  
            return deliverableForAnimal.addressee; 
        }
    }
    
    #endregion

    #region MonoBehaviour methods

    void Awake()
    {
        // The first instance registers itself and any later one destroys its own object, so only
        // one copy drives the sequence; both still subscribe to touches here, which OnDestroy
        // undoes.
        if (cinematic == null)
        {
            cinematic = this;
        }
        else
        {
            Destroy(gameObject);
        }

        UnityInputDetectorBehaviour.OnTouchAnywhere += OnScreenClicked;
    }

    void OnDestroy()
    {
        // Only the registered instance clears the shared statics, so destroying a duplicate leaves
        // the running sequence untouched.
        if (cinematic == this)
        {
            // destroy External dependencies
            cinematic = null;
            deliverableForAnimal = null;
        }

        UnityInputDetectorBehaviour.OnTouchAnywhere -= OnScreenClicked;
    }

    /// <summary>
    /// Set by OnAnimalTakeGiftFinished and PandaBackFromPose once the item has been handed over.
    /// </summary>
    bool gaveGift = false;
    bool gavePostcard = false;

    /// <summary>
    /// Six zeros and six ones; HasGiftToSend maps 0 to true and 1 to false.
    /// </summary>
    static RandomList<int> randomPool = new RandomList<int>(new List<int>() {
        0, 
        1, 
        0, 
        1, 
        0, 
        1, 
        0, 
        1, 
        0, 
        1, 
        0, 
        1
    });

    /// <summary>
    /// The delivered parcel, kept so the lid and gift animation events can reach its box and gift.
    /// </summary>
    static Parcel currentParcelInPanda;
    #endregion

    #region private methods

    void CheckHasGift()
    {
        hasNewGift = HasGiftToSend();
        // A return parcel is only generated when the draw says a gift is sent; otherwise
        // newParcelToSend keeps its value.
        if (hasNewGift) newParcelToSend = GenerateRandomParcelForRandomAnimal();
    }

    bool HasGiftToSend()
    {
        int randomIndex = randomPool.GetAny();
        // Any value other than 0 or 1 falls through to false.
        switch (randomIndex)
        {
            case 0:
                return true;
            case 1:
                return false;
        }

        return false;
    }

    Parcel GenerateRandomParcelForRandomAnimal()
    {
        // Outside the game map no addressee is drawn from the bag, so Bear is used.
        AnimalType randomAnimal = AnimalType.Bear;

        if (playedInGame)
        {
            randomAnimal = Bag.bag.GetRandomNonAdressee();
        }

        Parcel newParcel = (Parcel) MailFactory.mailFactory.GenerateMail(MailType.ParcelWithGift, randomAnimal);
        
        // The new parcel is shown with its lid shut while the animal carries it.
        newParcel.parcelBox.ChangeLidPosToClosed();

        return newParcel;
    }
    
    #endregion

    #region public methods
    
    private bool waitingForCardPoseTouch;
    public void OnScreenClicked(UnityInputDetectorTouch touch)
    {
        // Clearing the flag before resuming means a touch and a mouse press in the same frame
        // resume the pose only once.
        if(waitingForCardPoseTouch)
        {
            waitingForCardPoseTouch = false;
            ResumeCardPoseAnimation();
        }
    }

    void Update()
    {
        // Same resume as OnScreenClicked, triggered by a left mouse press.
        if (waitingForCardPoseTouch && Input.GetMouseButtonDown(0))
        {
            waitingForCardPoseTouch = false;
            ResumeCardPoseAnimation();
        }
    }

    static public void StartCinematic(IDeliverable aDeliverableForAnimal)
    {
        // Captured first because most later steps branch on it.
        playedInGame = PostmanLoader.levelTypeLoading != PostmanLoader.LevelType.None;
        
        // disable vehicle visuals
        if (VehicleCinematicManager.instance != null)
        {
            VehicleCinematicManager.instance.DisableVehicles();
        }

        deliverableForAnimal = aDeliverableForAnimal;

        // A parcel gets its lid closed and its gift placed in the cinematic box with the gift's
        // own animator disabled; any other deliverable is cast to Postcard, so only these two
        // kinds are handled.
        if (deliverableForAnimal is Parcel)
        {
            // move box lid towards closing
            currentParcelInPanda = ((Parcel) deliverableForAnimal);
            ((Parcel)deliverableForAnimal).parcelBox.ChangeLidPosToClosed();
            ((Parcel)deliverableForAnimal).parcelGift.PlaceInCinematicBox(((Parcel)deliverableForAnimal).parcelBox.cinematicGiftTransform);

            // disable gift animation
            ((Parcel)deliverableForAnimal).parcelGift.gameObject.GetComponent<GiftAnimator>().DisableAnimator();
        }
        else
        {
            Postcard postCard = ((Postcard) aDeliverableForAnimal);
            postCard.DisplayStamp( postCard.addressee );
            postCard.postcardModel.transform.localScale = Vector3.one;
        }

        // In game, the map panda is parked in an empty state, the map UI camera and the back
        // button are switched off, and a parcel leaves the basket; EndCinematic restores the first
        // three.
        if(playedInGame)
        {
            PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.EmptyState);

            InGameUIMap.inGameUIMap.uiCamera.enabled = false;

            InGameUIMap.inGameUIMap.UnlistenBackButton(UIButtonType.ToPostOffice);

            if (deliverableForAnimal is Parcel)
            {
                ((Parcel)deliverableForAnimal).RemoveFromBasket(true);
            }
        }

        // Load animal & panda scene(s)
        CinematicLoader.OnCinematicLoaded += OnCinematicLoadedHandler;
        // The handler is subscribed before the load starts; LoadCinematic ignores calls while a
        // load is already running.
        CinematicLoader.LoadCinematic(deliverableForAnimal.addressee);
    }
    
    static void OnCinematicLoadedHandler()
    {
        // Unsubscribing first makes the handler run once per subscription, even across later
        // loads.
        CinematicLoader.OnCinematicLoaded -= OnCinematicLoadedHandler;
        
        cinematic.animalInCinematic = AnimalInCinematic.animalInCinematic;
        if (playedInGame)
        {
            // The map animal is found by the cinematic animal's type so its animations can be
            // paused and its gift position used at the end.
            cinematic.animalInMap = AnimalMapScenes.GetAnimalFromType(cinematic.animalInCinematic.animalType);
        }

        cinematic.Play();
    }

    void Play()
    {
        if (playedInGame)
        {
            PauseAnimalsAnimations();
        }

        // The animal is only placed once OnD
        fadeScreen.OnFadeInDone += OnFadeInDoneHandler;
        fadeScreen.FadeIn();
    }

    void OnFadeInDoneHandler()
    {
        fadeScreen.OnFadeInDone -= OnFadeInDoneHandler;

        // animal itself into scene
        animalInCinematic.PlaceInCinematic(animalPosition);

        AnimalEnter();
    }

    void AnimalEnter()
    {
        animalInCinematic.Setup();
        // Starts the animal off screen; the 2 second tween then brings it to its in-screen stop.
        animalPosition.position = animalPositionOutScreen.position;
        animalPosition.rotation = animalPositionOutScreen.rotation;

        PlayPandaIdle();
        LeanTweenParams tweenParams = new LeanTweenParams();
        // onComplete names a method on this gameObject, so renaming OnAnimalEntered or any other
        // callback named in these tween params breaks the chain.
        tweenParams.onComplete = "OnAnimalEntered";
        tweenParams.onCompleteTarget = gameObject;

        LeanTween.move(animalPosition.gameObject, animalPositionInScreen.position, 2f, tweenParams.ToHash());
    }

    void OnAnimalEntered()
    {
        PandaEnter();
    }

    void PandaEnter()
    {
        // The deliverable goes into the panda hand before the panda slides in over 2 seconds and
        // OnPandaEntered runs.
        IDeliverable targetDeliverable = deliverableForAnimal;

        // send panda & box
        targetDeliverable.SetInCinematicPandaHand(pandaInCinematic);

        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete = "OnPandaEntered";
        tweenParams.onCompleteTarget = gameObject;

        LeanTween.move(pandaInCinematic.gameObject, pandaEnterPosition.position, 2f, tweenParams.ToHash());
    }

    void OnPandaEntered()
    {
        // Parcels use the box-holding wave with a 0.5 s blend, postcards the empty-hand wave with
        // 0.2 s; the animal waves back after delayTimeForWaving.
        if (deliverableForAnimal != null)
        {
            if (deliverableForAnimal is Parcel)
            {
                pandaAnimator.CrossFade("holdboxwave", 0.5f);
            }
            else
            {
                pandaAnimator.CrossFade("holdnothingwave", 0.2f);
            }

            SoundManager.PlayWithInspectorVolume("helloPanda", "CinematicSounds");

            StartCoroutine(DelayAnimalWaving());
        }
    }

    IEnumerator DelayAnimalWaving()
    {
        yield return new WaitForSeconds(DelayTimes.delayTimeForWaving);
        animalInCinematic.PlayWaveAnimation();
    }


    // called by animation (assigned when generated the object)
    public void OnPandaWaveFinished()
    {
        // Only the first wave goes on to show the item; once gaveGift or gavePostcard is set, this
        // event just returns the panda to idle.
        if (!gaveGift && !gavePostcard)
        {
            // For Animal:
            animalInCinematic.OnWaveAnimationFinished();

            if (deliverableForAnimal != null && deliverableForAnimal is Parcel)
            {
                StartCoroutine(DelayBoxShow());
            }
            else if (deliverableForAnimal != null && deliverableForAnimal is Postcard)
            {
                StartCoroutine(DelayPostcardShow());
            }
        }

        PlayPandaIdle();
     
        
    }


    void PlayPandaIdle()
    {
        if (deliverableForAnimal != null && deliverableForAnimal is Parcel)
        {
            pandaAnimator.CrossFade("holdboxidle", 0.2f);
        }
        else
        {
            pandaAnimator.CrossFade("holdnothingidle", 0.2f);
        }
    }

    IEnumerator DelayAnimalWaveFinished()
    {
        yield return new WaitForSeconds(DelayTimes.delayTimeForWaving);
        animalInCinematic.OnWaveAnimationFinished();
    }

    IEnumerator DelayBoxShow()
    {
        yield return new WaitForSeconds(DelayTimes.delayTimeForBoxPostcardShow);
        pandaAnimator.CrossFade("holdoutbox", 0.2f);
    }

    IEnumerator DelayPostcardShow()
    {
        yield return new WaitForSeconds(DelayTimes.delayTimeForBoxPostcardShow);
        pandaAnimator.CrossFade("takeOutCard", 0.2f);
    }

    /// <summary>
    /// Postcard path: the animal looks at the card and comes over after delayTimeForAnimalComeToBox
    /// while the panda holds the card idle.
    /// </summary>
    public void OnPandaHoldOutCardFinished()
    {
        animalInCinematic.LookAtBox();

        StartCoroutine(DelayAnimalToComeToPostcard());
        pandaAnimator.CrossFade("holdCardIdle", 0.2f);
    }

    // called by animation (assigned when generated the object)
    public void OnPandaHoldOutBoxFinished()
    {
        // Parcel path: the animal looks at the box and, after delayTimeForAnimalComeToBox, is told
        // the box is shown.
        pandaAnimator.CrossFade("holdoutboxidle", 0.2f);
        animalInCinematic.LookAtBox();

        StartCoroutine(DelayAnimalComeToBox());
    }

    IEnumerator DelayAnimalComeToBox()
    {
        yield return new WaitForSeconds(DelayTimes.delayTimeForAnimalComeToBox);

        animalInCinematic.PandaShowedBox();
    }

    IEnumerator DelayAnimalToComeToPostcard()
    {
        yield return new WaitForSeconds(DelayTimes.delayTimeForAnimalComeToBox);

        animalInCinematic.PandaShowedPostcard();
    }

    // called by animation (assigned when generated the object)
    public void OnPandaHoldOutPostcardFinished()
    {
        pandaAnimator.CrossFade("holdoutcard", 0.2f);
    }

    public IEnumerator DelayPlayPandaReaction()
    {
        yield return new WaitForSeconds(DelayTimes.delayTimeForSupriseHappy);

        // Range with int bounds excludes 1000000, so 500001 to 999999 pick the laugh and 0 to
        // 500000 the surprise, close to even odds.
        if (UnityEngine.Random.Range(0, 1000000) > 500000)
        {
            pandaAnimator.CrossFade("laughGift", 0.2f);
        }
        else
        {
            pandaAnimator.CrossFade("surprisedGift", 0.2f);
        }
    }

    // called by animation (assigned when generated the object)
    public void OnPandaReactionFinished()
    {
        if (deliverableForAnimal != null && deliverableForAnimal is Parcel)
        {
            pandaAnimator.CrossFade("holdboxidle", 0.2f);
        }
        else
        {
            pandaAnimator.CrossFade("holdnothingidle", 0.2f);
        }

        // GoodbyeWave runs delayTimeForGoodbyeWaving seconds after the panda settles, and it waits
        // the same delay again before the animal waves back.
        Invoke("GoodbyeWave", DelayTimes.delayTimeForGoodbyeWaving);
    }

    void GoodbyeWave()
    {
        // With no deliverable the goodbye chain stops here and LeaveScreen is not reached this
        // way.
        if (deliverableForAnimal != null)
        {
            if (deliverableForAnimal is Parcel)
            {
                pandaAnimator.CrossFade("holdboxwave", 0.5f);
            }
            else
            {
                pandaAnimator.CrossFade("holdnothingwave", 0.2f);
            }

            SoundManager.PlayWithInspectorVolume("byePanda", "CinematicSounds");

            Invoke("AnimalGoodbyeWave", DelayTimes.delayTimeForGoodbyeWaving);
        }
    }

    public void AnimalGoodbyeWave()
    {
        animalInCinematic.PlayWaveAnimation();

        // The animal waves for 2 seconds before the leave starts.
        Invoke("DelaySceneLeave", 2f);
    }

    public void DelaySceneLeave()
    {
        LeaveScreen();
    }

    // assigned event for Gift
    public void OnAnimalTakeGiftFinished()
    {
        // The reaction played comes from the gift's reactionType, and the panda reacts after
        // delayTimeForSupriseHappy.
        gaveGift = true;

        animalInCinematic.PlayerIdleGiftAnimation();
        
        if (deliverableForAnimal != null && deliverableForAnimal is Parcel)
        {
            animalInCinematic.PlayerReactionCinematic((((Parcel)deliverableForAnimal).parcelGift.reactionType));
            StartCoroutine(DelayPlayPandaReaction());
        }
    }

    public void OnAnimalReactionFinished()
    {
        animalInCinematic.PlayerIdleGiftAnimation();
    }
    
    private void OnDeliverableInAnimalHand()
    {
        // The hand event is dropped before discovery is listened for, then the deliverable leaves
        // the bag and its discovery starts.
        deliverableForAnimal.OnDeliverableInAnimalHand -= OnDeliverableInAnimalHand;
        deliverableForAnimal.OnDeliverableDiscovered += OnDeliverableDiscovered;
        Bag.bag.RemoveDeliverable(deliverableForAnimal);
        deliverableForAnimal.DiscoverDeliverable(animalInCinematic, pandaInCinematic);
    }

    private void OnDeliverableDiscovered()
    {
        // With a return gift the animal goes off screen to fetch it, and that branch ends in
        // LeaveScreen.
        if(hasNewGift)
        {
            AnimalLookForGift();
        }
    }

    public void TurnOffAnimator()
    {
        pandaAnimator.enabled = false;
    }

    #region If player gets a new gift
    
    void AnimalLookForGift()
    {
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete = "OnAnimalLookedForGift";
        tweenParams.onCompleteTarget = gameObject;

        // One second out to the off-screen point, then OnAnimalLookedForGift brings the animal
        // back holding the new parcel.
        LeanTween.move(animalPosition.gameObject, animalPositionOutScreen.position, 1f, tweenParams.ToHash());
    }

    void OnAnimalLookedForGift()
    {
        // The new parcel joins the bag before the animal carries it back on screen.
        Bag.bag.AddDeliverable(newParcelToSend);
     
        newParcelToSend.SetInCinematicAnimalHand(animalInCinematic);

        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete = "OnAnimalEnteredWithGift";
        tweenParams.onCompleteTarget = gameObject;

        LeanTween.move(animalPosition.gameObject, animalPositionInScreen.position, 1f, tweenParams.ToHash());
    }
    
    void OnAnimalEnteredWithGift()
    {        
        // events
        newParcelToSend.OnDeliverableInPandaHand += OnDeliverableInPandaHand;
    
        // The subscription above must exist before this call, since the hand-over raises
        // OnDeliverableInPandaHand, which reparents the box and starts the leave.
        newParcelToSend.SetInCinematicPandaHand(pandaInCinematic, true);
    }

    void OnDeliverableInPandaHand()
    {
        newParcelToSend.OnDeliverableInPandaHand -= OnDeliverableInPandaHand;
        
        // Reparenting keeps the box with the panda hand while the panda tweens off screen.
        newParcelToSend.parcelBox.transform.parent = pandaInCinematic.pandaHand;
        LeaveScreen();
    }

    #endregion

    #region Leave screen cinematic

    void LeaveScreen()
    {
        animalInCinematic.PlayIdleAnimation();

        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete = "OnPandaLeaved";
        tweenParams.onCompleteTarget = gameObject;

        // The panda leaves over 1.3 s and triggers OnPandaLeaved; the animal follows
        // delayTimeForAnimalGoOut seconds later with its own 1.3 s tween, which has no completion
        // callback.
        LeanTween.move(pandaInCinematic.gameObject, pandaPositionOutScreen.position, 1.3f, tweenParams.ToHash());
        Invoke("DelayAnimalLeave", DelayTimes.delayTimeForAnimalGoOut);
    }

    void DelayAnimalLeave()
    {
        LeanTween.move(animalPosition.gameObject, animalPositionOutScreen.position, 1.3f);
    }

    
    #endregion

    void OnPandaLeaved()
    {
        // turn off animators, so the gameObject will be deactivate next frame
        TurnOffAnimator();
        animalInCinematic.TurnOffAnimator();

        // Outside the game the sequence stops here; only in game does it fade out and go on to
        // EndCinematic.
        if (playedInGame)
        {
            fadeScreen.OnFadeOutDone += OnFadeOutDoneHandler;
            fadeScreen.FadeOut();
        }
    }

    void OnFadeOutDoneHandler()
    {
        fadeScreen.OnFadeOutDone -= OnFadeOutDoneHandler;

        // A returned parcel goes into the basket and gets 1 second before the next step; otherwise
        // the next step runs at once.
        if (newParcelToSend != null)
        {
            newParcelToSend.PutInBasket();
            Invoke("OnBikeReadyToGo", 1f);
        }
        else
        {
            OnBikeReadyToGo();
        }
    }

    void OnBikeReadyToGo()
    {
        // Parcels first show their gift on the map, which ends the cinematic after the scale
        // tween; postcards end at once.
        if (deliverableForAnimal is Parcel)
        {
            DisplayGiftOnMap();
        }
        else
        {
            EndCinematic();
        }
    }

    // TWEEN: gift appear in the returning animal hand
    private Vector3 giftOriginalScale;
    private void DisplayGiftOnMap()
    {
        Parcel parcel = (Parcel)deliverableForAnimal;
        parcel.PositionGiftOnMapForAnimal(animalInMap);
        
        ParcelGift giftInMap = parcel.parcelGift;

        // The gift is moved to the map animal, shrunk to zero, then bounced back to its stored
        // scale over 1 second before OnGiftAppeared runs.
        giftOriginalScale = giftInMap.transform.localScale;

        giftInMap.transform.localScale = Vector3.zero;

        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.onComplete = "OnGiftAppeared";
        tweenParams.onCompleteTarget = gameObject;
        tweenParams.easeType = LeanTweenType.easeOutBounce;

        LeanTween.scale(giftInMap.gameObject, giftOriginalScale, 1f, tweenParams.ToHash());
    }

    void OnGiftAppeared()
    {
        // The particle is moved to the map animal's gift position before it plays and destroys
        // itself.
        giftParticle.transform.parent = animalInMap.giftPosition;
        giftParticle.transform.position = animalInMap.giftPosition.position;
        giftParticle.PlayParticleAndDestroyIt();
        SoundManager.Play("giftStar", "PandaOnBikeSounds", -1, false);

        EndCinematic();
    }

    #region End cinematic

    void EndCinematic()
    {
        PlayAnimalsAnimations();

        if (VehicleCinematicManager.instance != null)
        {
            VehicleCinematicManager.instance.EnableVehicles();
        }

        InGameUIMap.inGameUIMap.ShowBackPostOfficeHint();
        InGameUIMap.inGameUIMap.ListenToBackButton(UIButtonType.ToPostOffice);
        InGameUIMap.inGameUIMap.UpdateHeadPanelUI();
        InGameUIMap.inGameUIMap.uiCamera.enabled = true;

        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.IdleState);

        // Destroying this object runs OnDestroy, which clears the shared cinematic and deliverable
        // statics so the next StartCinematic starts fresh.
        Destroy(deliverableForAnimal.gameObject);
        Destroy(gameObject);
    }
    #endregion

    void PauseAnimalsAnimations()
    {
        // animalInMap is only set in game, and both this pause and PlayAnimalsAnimations are
        // reached only on that path.
        animalInMap.animalStateMachine.PauseAnimations();
        // Pause Guide
        if (GuideManager.currentGuideManager != null)
        {
            GuideManager.currentGuideManager.ForceRunAway();
        }

        PandaAnimationManager.pandaAnimationManager.Pause();
    }

    void PlayAnimalsAnimations()
    {
        animalInMap.animalStateMachine.PlayAnimations();

        PandaAnimationManager.pandaAnimationManager.Resume();
    }

    // called by animation (assigned when generated the object)
    public void RemoveBoxLid()
    {
        // The lid follows the animal hand during the 0.2 s wait in DelayLidFall, then drops free.
        currentParcelInPanda.parcelBox.lidTransform.parent = animalInCinematic.handTransform;
        StartCoroutine(DelayLidFall());
    }

    // need to do this this way because the animalHand position does not get updated before the end of the animation OnRemoveBoxLid()
    IEnumerator DelayLidFall()
    {
        yield return new WaitForSeconds(0.2f);
        currentParcelInPanda.parcelBox.lidTransform.parent = null;
        // The freed lid tweens 5 units down and 10 along z over 1 second from where the hand left
        // it.
        LeanTween.move(currentParcelInPanda.parcelBox.lidTransform.gameObject, new Vector3(currentParcelInPanda.parcelBox.lidTransform.position.x,
            currentParcelInPanda.parcelBox.lidTransform.position.y - 5f,
            currentParcelInPanda.parcelBox.lidTransform.position.z + 10f), 1f);
    }

    public bool hasPostcard = false;
    public bool hasGift = false;

    // called by animation (assigned when generated the object)
    public void TakeGiftFromBox()
    {
        // Marks the gift taken, takes the parcel out of the bag and moves the gift into the
        // animal's hand.
        hasGift = true;
        Bag.bag.RemoveDeliverable(deliverableForAnimal);
        animalInCinematic.AttachGiftToHand(currentParcelInPanda.parcelGift);
    }

    public void OnAnimalPostcardTaken()
    {
        hasPostcard = true;
        Bag.bag.RemoveDeliverable(deliverableForAnimal);
        pandaAnimator.CrossFade("takeBackArm", 0.2f);
        animalInCinematic.PlayIdleCardAnimation();
        // The pose starts delayTimeForCardPose seconds later, while the card is tweened into the
        // animal hand over 0.25 s.
        Invoke("CardPoseSequence", DelayTimes.delayTimeForCardPose);
        AllignPostCardToAnimalHand();
    }

    Transform postCardTransform = null;
    
    void AllignPostCardToAnimalHand()
    {
        // The postcard transform is looked up in the bag by the animal's type once and then
        // cached; CinematicTester adds its postcard to the bag for this lookup.
        if(postCardTransform == null)
        {
            postCardTransform = Bag.bag.GetDeliverableFor(animalInCinematic.animalType).transform;
        }
        postCardTransform.parent = animalInCinematic.handTransform;
        LeanTween.moveLocal(postCardTransform.gameObject, Vector3.zero, .25f);
        // Only the card's current z angle is kept; x and y are tweened to zero.
        LeanTween.rotateLocal(postCardTransform.gameObject, new Vector3(0f, 0f, postCardTransform.localEulerAngles.z), .25f, new Hashtable());
        LeanTween.scale(postCardTransform.gameObject, Vector3.one, .25f);
    }

    public void PandaHandBackAfterCardTaken()
    {
        PlayPandaIdle();
    }

    public void CardPoseSequence()
    {
        animalInCinematic.PlayCardPoseAnimation();
    }

    public void OnAnimalStartedPose() // called by anim
    {
        pandaAnimator.CrossFade("cardPose", 0.2f);
    }

    public void TakeCareOfCard() // called by anim
    {
        // During the pose the card is parented to cardPosePositionTransform and tweened to its
        // origin over 0.2 s.
        postCardTransform.parent = cardPosePositionTransform;
        LeanTween.moveLocal(postCardTransform.gameObject, Vector3.zero, .2f);
        LeanTween.rotateLocal(postCardTransform.gameObject, Vector3.zero, .2f, new Hashtable());
        LeanTween.scale(postCardTransform.gameObject, Vector3.one, .2f);
    }

    public void ResumeCardPoseAnimation()
    {
        // Puts the card back in the animal hand with a 180 degree z turn and moves both characters
        // out of the pose; the waitingForCardPoseTouch flag lets this run once per pose.
        postCardTransform.parent = animalInCinematic.handTransform;
        animalInCinematic.PlayCardPostToBackIdle();
        pandaAnimator.CrossFade("cardPoseToIdle", 0.2f);
        LeanTween.moveLocal(postCardTransform.gameObject, Vector3.zero, .1f);
        LeanTween.rotateLocal(postCardTransform.gameObject, new Vector3(0f, 0f, 180f), .1f, new Hashtable());
        LeanTween.scale(postCardTransform.gameObject, Vector3.one, .1f);
    }

    public void SpawnPostcardInPandaHand()
    {
        if (postCardTransform == null)
        {
            postCardTransform = Bag.bag.GetDeliverableFor(animalInCinematic.animalType).transform;
        }
        // Parents the card to the panda hand at its origin with unit scale, ready for the hold-out
        // animation.
        postCardTransform.parent = pandaInCinematic.pandaHand;
        postCardTransform.localPosition = Vector3.zero;
        postCardTransform.localRotation = new Quaternion(0, 0, 180, 0);
        postCardTransform.localScale = Vector3.one;
    }

    public void AnimalInPoseAnimation()
    {
        animalInCinematic.PlayCardPoseIdle();
    }

    public void PandaInPoseAnimation()
    {
        // Arms the touch and mouse resume; the pose holds until input arrives.
        waitingForCardPoseTouch = true;
        pandaAnimator.CrossFade("cardPoseIdle", 0.2f);
    }

    public void AnimalBackFromPose()
    {
        animalInCinematic.PlayIdleAnimation();
    }

    public void PandaBackFromPose()
    {
        // The postcard path ends here by marking the postcard given and going straight to the
        // goodbye wave.
        gavePostcard = true;
        PlayPandaIdle();
        GoodbyeWave();
    }
    
    #endregion
}
