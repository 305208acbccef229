using UnityEngine;
using System.Collections;

public class ElephantRest : ElephantAnimalState
{
    private enum RestType 
    {
        Drink,
        WipeFace,
    }
    private enum path
    {
        ToSkippingRope,
        ToLifting,
    }

    private const string transRestToSkippingAnim = "RestToSkipping";
    private const string transRestToLiftAnim = "RestToLift";
    private RestType restType;

    public Transform bottle;
    public Transform bottlePoint;
    public Transform towelPoint;
    public Transform towel;

    private Quaternion bottleOriginRotation;
    private Vector3 bottleOriginPos;
    private Transform bottleOriginParent;

    private Quaternion towelOriginRotation;
    private Vector3 towelOriginPos;
    private Transform towelOriginParent;

    public Animator towelAnimator;
    private AnimationSequence towelAnimationSequence;

    private ElephantRopeSkipping skipping;
    private ElephantLifting lifting;

    private string chosenAnim = transRestToLiftAnim;
    private path chosenPath = path.ToLifting;

    protected override void Awake()
    {
        base.Awake();

        skipping = GetComponent<ElephantRopeSkipping>();
        lifting = GetComponent<ElephantLifting>();
        nextState = lifting;
        InitializeAnimationSequence();

        EnterState = Rest;

        SetupItemsPositons();
    }

    private void SetupItemsPositons()
    {
        towelOriginParent = towel.parent;
        towelOriginPos = towel.localPosition;
        towelOriginRotation = towel.localRotation;

        bottleOriginParent = bottle.parent;
        bottleOriginPos = bottle.localPosition;
        bottleOriginRotation = bottle.localRotation;
    }

    private void InitializeAnimationSequence()
    {
        towelAnimationSequence = towelAnimator.GetComponent<AnimationSequence>();
        towelAnimationSequence.Initialize(towelAnimator);       
    }

    public override void InterruptState()
    {
        pathAnimationSequence.Stop();
        pathAnimator.Play("EmptyState");
        modelAnimationSequence.Stop();
        modelAnimator.Play("Empty");
        towelAnimationSequence.Stop();
        towelAnimator.Play("Empty");
        ResetBottle();
        DetachTowel();
        base.InterruptState();
    }

    private IEnumerator Rest()
    {
        switch (restType)
        {
            case RestType.Drink:
                canWave = false;

                modelAnimationSequence.AddOnceAnimation("pickUpDrink", "OnpickUpDrinkFinished", 0.2f);
                modelAnimationSequence.PlaySequence();

                while (modelAnimationSequence.isRunning)
                {
                    yield return null;
                }

                modelAnimationSequence.AddLoopingAnimation("Drink", 0.2f, 3);
                SoundManager.PlayWithInspectorVolume("elephantDrink", "ElephantInMapSounds", true);
                modelAnimationSequence.PlaySequence();

                while (modelAnimationSequence.isRunning)
                {
                    yield return null;
                }

                SoundManager.Stop("elephantDrink","ElephantInMapSounds" ,0.5f);
                modelAnimationSequence.AddOnceAnimation("putDownDrink", "OnputDownDrinkFinished", 0.2f);
                modelAnimationSequence.PlaySequence();

                while (modelAnimationSequence.isRunning)
                {
                    yield return null;
                }

                canWave = true;

                modelAnimationSequence.AddLoopingAnimation("walk", 0.2f, 1);
                modelAnimationSequence.PlaySequence();

                string transitionAnim = ChooseNextState();
                pathAnimationSequence.AddOnceAnimation(transitionAnim, "On" + transitionAnim + "Finished", 0.2f);
                pathAnimationSequence.PlaySequence();

                while (pathAnimationSequence.isRunning)
                {
                    yield return null;
                }

                modelAnimationSequence.Stop();
                break;
            case RestType.WipeFace:
                canWave = false;

                towelAnimationSequence.AddOnceAnimation("pickUpTowel", "OnpickUpTowelFinished", 0.2f);
                towelAnimationSequence.PlaySequence();

                modelAnimationSequence.AddOnceAnimation("pickUpTowel", "OnpickUpTowelFinished", 0.2f);
                modelAnimationSequence.PlaySequence();

                while (modelAnimationSequence.isRunning)
                {
                    yield return null;
                }

                towelAnimationSequence.AddLoopingAnimation("useTowel", 0.2f, 3);
                towelAnimationSequence.PlaySequence();

                modelAnimationSequence.AddLoopingAnimation("useTowel", 0.2f, 3);
                modelAnimationSequence.PlaySequence();

                while (modelAnimationSequence.isRunning)
                {
                    yield return null;
                }

                towelAnimationSequence.AddOnceAnimation("putDownTowel", "OnputDownTowelFinished", 0.2f);
                towelAnimationSequence.PlaySequence();

                modelAnimationSequence.AddOnceAnimation("putDownTowel", "OnputDownTowelFinished", 0.2f);
                modelAnimationSequence.PlaySequence();

                while (modelAnimationSequence.isRunning)
                {
                    yield return null;
                }

                canWave = true;

                modelAnimationSequence.AddLoopingAnimation("walk", 0f, 1);
                modelAnimationSequence.PlaySequence();

                pathAnimationSequence.AddOnceAnimation("WipeFaceToLift", "OnWipeFaceToLiftFinished", 0.2f);
                pathAnimationSequence.PlaySequence();

                while (pathAnimationSequence.isRunning)
                {
                    yield return null;
                }

                modelAnimationSequence.Stop();
                nextState = lifting;
                break;
            default:
                break;
        }

        StopLookingPanda();
        OnTransitionDone();
    }

    private void OnTransitionDone()
    {
        waitingForWaving = false;

        SendStateFinishEvent();
    }

    private string ChooseNextState()
    {
        int isOK =  Random.Range(0, 3);

        if(isOK != 0)
        {
            if(chosenPath == path.ToLifting)
            {
                chosenPath = path.ToSkippingRope;
                chosenAnim = transRestToSkippingAnim;
                nextState = skipping;
            }
            else
            {
                chosenPath = path.ToLifting;
                chosenAnim = transRestToLiftAnim;
                nextState = lifting;
            }
        }

        return chosenAnim;
    }

    // Elephant chosen a rest type to do among Drink and WipeFace
    public void DrinkChosen()
    {
        restType = RestType.Drink;
    }

    // [Called from outside]
    public void WipeFaceChosen()
    {
        restType = RestType.WipeFace;
    }

    private void AttachBottle()
    {
        bottle.parent = bottlePoint;
        bottle.localPosition = Vector3.zero;
        bottle.localRotation = Quaternion.Euler(Vector3.zero);
    }

    private void DetachBottle()
    {
        bottle.parent = bottleOriginParent;

        LeanTween.moveLocal(bottle.gameObject, bottleOriginPos, 0.5f);
        LeanTweenParams args = new LeanTweenParams();
        LeanTween.rotateLocal(bottle.gameObject, bottleOriginRotation.eulerAngles, 0.5f, args.ToHash());
    }

    private void ResetBottle()
    {
        bottle.parent = bottleOriginParent;
        bottle.localPosition = bottleOriginPos;
        bottle.localRotation = bottleOriginRotation;
    }

    private void AttachTowel()
    {
        towel.parent = towelPoint;
    }

    private void DetachTowel()
    {
        towel.parent = towelOriginParent;
        towel.localPosition = towelOriginPos;
        towel.localRotation = towelOriginRotation;
    }

    public override void PlayAnimations()
    {
        base.PlayAnimations();
        towelAnimator.speed = 1;
    }

    public override void PauseAnimations()
    {
        base.PauseAnimations();
        towelAnimator.speed = 0;
    }
}
