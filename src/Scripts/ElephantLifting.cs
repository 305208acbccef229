using UnityEngine;
using System.Collections;

public class ElephantLifting : ElephantAnimalState
{
    public Transform bell1;
    public Transform bell2;

    public Transform bellPos1;
    public Transform bellPos2;

    public Transform hand1;
    public Transform hand2;

    public Shadow shadow;

    private Vector3 bell1OriginPos;
    private Quaternion bell1OriginRotation;

    private Vector3 bell2OriginPos;
    private Quaternion bell2OriginRotation;

    private Transform bell1OriginParent;
    private Transform bell2OriginParent;

    private ElephantRest restState;

    protected override void Awake()
    {
        base.Awake();

        restState = GetComponent<ElephantRest>();
        EnterState = Lift;
    }

    public override void InterruptState()
    {
        pathAnimationSequence.Stop();
        pathAnimator.Play("EmptyState");
        modelAnimationSequence.Stop();
        modelAnimator.Play("Empty");
        DetachBell();
        shadow.Appear();
        lookObjectHead.GetComponent<LookObject>().enabled = true;
        base.InterruptState();
    }

    private IEnumerator Lift()
    {
        canWave = false;
        lookObjectHead.GetComponent<LookObject>().enabled = false;

        SaveTrans();
        shadow.Dissappear();
        
        modelAnimationSequence.AddOnceAnimation("pickUpDumbbell", "OnpickUpDumbbellFinished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        elephant.sweatController.TriggerSweat(true, true);

        modelAnimationSequence.AddOnceAnimation("laydown", "OnlaydownFinished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        SoundManager.PlayWithInspectorVolume("elephantVoiceLifting", "ElephantInMapSounds");
        modelAnimationSequence.AddLoopingAnimation("liftings", 
                                                    transitionDuration: 0f, 
                                                    repeats: 4);
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        elephant.sweatController.TriggerSweat(true, false);

        modelAnimationSequence.AddOnceAnimation("getup", "OngetupFinished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        shadow.Appear();

        modelAnimationSequence.AddOnceAnimation("putDownDumbbell", "OnputDownDumbbellFinished", 0.2f);
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }

        canWave = true;
        lookObjectHead.GetComponent<LookObject>().enabled = true;

        modelAnimationSequence.AddLoopingAnimation("walk", 0.2f, 2);
        modelAnimationSequence.PlaySequence();

        string chosenAnimName = ChooseDrinkOrWipe();
        pathAnimationSequence.AddOnceAnimation(chosenAnimName, "On" + chosenAnimName + "Finished", 0.2f);
        pathAnimationSequence.PlaySequence();

        while (pathAnimationSequence.isRunning)
        {
            yield return null;
        }

        modelAnimationSequence.Stop();
        OnWalkedToRest();
    }
    
    private string ChooseDrinkOrWipe()
    {
        string chosenAnimName = "LiftToRest";
        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            chosenAnimName = "LiftToWipeFace";
            restState.WipeFaceChosen();
        }
        else
        {
            chosenAnimName = "LiftToRest";
            restState.DrinkChosen();
        }

        return chosenAnimName;
    }

    private void AttachBellToHand()
    {
        bell1.parent = hand1;
        bell2.parent = hand2;

        bell1.localPosition = Vector3.zero;
        bell2.localPosition = Vector3.zero;

        bell1.localRotation = Quaternion.Euler(Vector3.zero);
        bell2.localRotation = Quaternion.Euler(Vector3.zero);
    }

    private void SaveTrans()
    {
        bell1OriginPos = bell1.localPosition;
        bell1OriginRotation = bell1.localRotation;

        bell2OriginPos = bell2.localPosition;
        bell2OriginRotation = bell2.localRotation;

        bell1OriginParent = bell1.parent;
        bell2OriginParent = bell2.parent;
    }

    private void DetachBell()
    {
        bell1.parent = bell1OriginParent;
        bell1.localPosition = bell1OriginPos;
        bell1.localRotation = bell1OriginRotation;

        bell2.parent = bell2OriginParent;
        bell2.localPosition = bell2OriginPos;
        bell2.localRotation = bell2OriginRotation;
    }

    private void OnWalkedToRest()
    {
        StopWaveAtPanda();
        SendStateFinishEvent();
    }
}
