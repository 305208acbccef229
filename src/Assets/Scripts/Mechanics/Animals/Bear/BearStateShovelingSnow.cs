/*
 * Drives the bear's snow-shoveling routine. The bear is snapped to a marker, then one queued
 * animation sequence plays: a shovel pick-up if the shovel is not already in hand, a random mix of
 * left and right strokes, a put-down and a stretch, after which the state reports it has finished.
 * Public methods reparent the shovel to the hand or free it, ask the snow manager to set up or
 * shrink the snow, emit particles and count throws. A wave request can cut in: it stops the
 * running coroutines, turns the bear toward the object tagged Player, waves, turns back to the
 * snow and queues only the strokes still left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BearStateShovelingSnow : BearAnimalState
{
    public Transform bearHand;
    public GameObject shovel;
    /// <summary>
    /// Float limit compared against an int loop counter, so a fractional value rounds up in the
    /// first round: 3.5 runs i = 0 to 3, four strokes; the remaining-strokes count truncates
    /// instead.
    /// </summary>
    public float maximumNumberOfShovels;
    public BearShovelSnowManager shovelSnowManager;
    public ParticleSystem snowParticleSystem;
    public Transform bearTransform;
    public float pandaWaveRotSpeed;
    public Transform snowTransform;
    public Transform basicPosForShoveling;

    AnimationSequence animationSequence;

    float currentTime;
    float startingTime;

    bool addedShovelAsChild;
    Vector3 defaultShovelPos;
    Vector3 defaultShovelAngles;
    Quaternion bearLastRotation;
    Transform pandaTransform;
    bool wasWaving;
    /// <summary>
    /// Gate checked by WaveAtPanda; set when a shoveling round starts, cleared during a wave and by
    /// BlockWaving, so a second wave cannot start mid-wave.
    /// </summary>
    bool canWave;

    /// <summary>
    /// Throws made in the current round; reset when the round starts and later subtracted from the
    /// limit to find the strokes left after a wave.
    /// </summary>
    byte numberOfShovelsMade;

    void Start()
    {
        // The shovel's resting local pose is captured once so ActivateShovel can reapply it
        // relative to the hand each time the bear grabs it.
        defaultShovelPos = shovel.transform.localPosition;
        defaultShovelAngles = shovel.transform.localEulerAngles;
        // Awake is invoked directly here, then EnterState is bound so that entering this state
        // runs StartingState.
        Awake();
        EnterState = StartingState;
    }

    public override void InterruptState()
    {
        modelAnimationSequence.Stop();
        modelAnimator.Play("EmptyState");
        base.InterruptState();
    }

    IEnumerator StartingState()
    {
        yield return StartCoroutine(ShovelingSnow());
    }

    IEnumerator ShovelingSnow()
    {
        bearTransform.position = basicPosForShoveling.position;
        // 180 is added to the yaw so the bear faces opposite the marker's forward direction; pitch
        // and roll are copied unchanged.
        bearTransform.localEulerAngles = new Vector3(basicPosForShoveling.localEulerAngles.x, 180 + basicPosForShoveling.localEulerAngles.y, basicPosForShoveling.localEulerAngles.z);
        numberOfShovelsMade = 0;
        canWave = true;
        // A round that starts with the shovel still parented to the hand skips the pick-up clip
        // and goes straight to strokes.
        if(addedShovelAsChild == false)
        {
            modelAnimationSequence.AddOnceAnimation("BearPickUpShovel", "OnBearPickUpShovelFinished", 0.2f, 0);
        }        
        AddRandomShovelingAnimation();
        AddPuttingDownAnimation();
        AddStretchingAnimation();
        modelAnimationSequence.PlaySequence();
        // Polls each frame until the whole queue has played; only then is waving closed and the
        // finish event sent.
        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        canWave = false;
        SendStateFinishEvent();
    }

    public void BearTookShovel()
    {
        ActivateShovel();
    }

    void AddRandomShovelingAnimation()
    {
        for(int i = 0; i < maximumNumberOfShovels; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so values 0 to 999999
            // split evenly: 500000 and up pick the left stroke, the rest the right.
            int randomValue = Random.Range(0, 1000000);
            if(randomValue >= 500000)
            {
                modelAnimationSequence.AddOnceAnimation("BearShovelSnowLeft", "OnBearShovelSnowLeftFinished", 0.1f, 0);
            }
            else
            {
                modelAnimationSequence.AddOnceAnimation("BearShovelSnowRight", "OnBearShovelSnowRightFinished", 0.1f, 0);
            }
            
        }
    }

    void AddStretchingAnimation()
    {
        modelAnimationSequence.AddOnceAnimation("BearShovelingStretch", "OnBearShovelingStretchFinished", 0.2f, 0);
    }

    void AddPuttingDownAnimation()
    {
        modelAnimationSequence.AddOnceAnimation("BearShovelPutDown", "OnBearShovelDownFinished", 0.2f, 0);
    }

    public void LetShovelAlone()
    {
        DeactivateShovel();
    }

    public void BlockWaving()
    {
        canWave = false;
    }

    void DeactivateShovel()
    {
        if(shovel != null)
        {
            // Setting the parent to null keeps the shovel's world position, and clearing the flag
            // makes the next round queue the pick-up clip again.
            shovel.transform.parent = null;
            addedShovelAsChild = false;
        }        
    }

    void ActivateShovel()
    {
        if(shovel != null)
        {
            addedShovelAsChild = true;
            // The shovel is parented first so the stored localPosition applies relative to the
            // hand; the angle is eased over half a second rather than snapped.
            shovel.transform.parent = bearHand;
            shovel.transform.localPosition = defaultShovelPos;
            LeanTween.rotateLocal(shovel, defaultShovelAngles, 0.5f, new Hashtable());
        }        
    }

    public void OnShovelInsideSnow()
    {
        shovelSnowManager.SetupSnow();
    }

    public void OnShovelThrow()
    {
        numberOfShovelsMade += 1;
        shovelSnowManager.ResizeSnowToZero();
        snowParticleSystem.Emit(250);
        StartCoroutine(DelaySnowThrow());
    }

    IEnumerator DelaySnowThrow()
    {
        yield break;
    }

    public override void WaveAtPanda()
    {
        if(canWave == true && GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda == true)
        {
            if (pandaTransform == null)
            {
                pandaTransform = GameObject.FindGameObjectWithTag("Player").transform;
            }
            // Stopping all coroutines ends the running ShovelingSnow loop before it can send its
            // finish event; the wave coroutine sends it instead.
            StopAllCoroutines();
            StartCoroutine("WaveAtPandaCoroutine");
        }
    }

    IEnumerator WaveAtPandaCoroutine()
    {
        // Both flags are cleared first so further WaveAtPanda calls during the turn are ignored.
        GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda = false;
        canWave = false;
        yield return StartCoroutine(RotateTowardsPanda());
        AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine.HasWaved();
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddOnceAnimation("BearShovelWave", "OnBearShovelWaveFinished", 0.2f, 0);
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10);
        modelAnimationSequence.PlaySequence();
        yield return StartCoroutine(RotateTowardsSnow());
        // Only strokes not yet thrown are queued: a limit of 5 with 2 throws made queues 3.
        AddTheRestOfShovelingAnimation();
        AddPuttingDownAnimation();
        AddStretchingAnimation();
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        canWave = true;
        StopAllCoroutines();
        SendStateFinishEvent();
    }

    void AddTheRestOfShovelingAnimation()
    {
        // The float difference is truncated: 5.5 - 2 = 3.5 gives 3 strokes, and a negative result
        // skips the loop.
        int numberOfShovels = (int)(maximumNumberOfShovels - numberOfShovelsMade);
        for (int i = 0; i < numberOfShovels; i++)
        {
            int randomValue = Random.Range(0, 1000000);
            if (randomValue >= 500000)
            {
                modelAnimationSequence.AddOnceAnimation("BearShovelSnowLeft", "OnBearShovelSnowLeftFinished", 0.1f, 0);
            }
            else
            {
                modelAnimationSequence.AddOnceAnimation("BearShovelSnowRight", "OnBearShovelSnowRightFinished", 0.1f, 0);
            }

        }
    }

    IEnumerator RotateTowardsPanda()
    {
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10);
        modelAnimationSequence.PlaySequence();
        while (true)
        {
            Quaternion newDir = Quaternion.LookRotation(pandaTransform.position - bearTransform.position);
            // Turns at most deltaTime × pandaWaveRotSpeed degrees per frame; 0.02 s at 90 gives
            // 1.8 degrees.
            newDir = Quaternion.RotateTowards(bearTransform.rotation, newDir, Time.deltaTime * pandaWaveRotSpeed);
            // Keeping only y and w drops pitch and roll, so the bear turns about its vertical axis
            // only.
            bearTransform.rotation = new Quaternion(0, newDir.y, 0, newDir.w);
            // The loop ends once a frame produces the same rotation as the previous one, meaning
            // the turn has stopped changing.
            if (newDir == bearLastRotation)
            {
                yield break;
            }
            bearLastRotation = newDir;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator RotateTowardsSnow()
    {
        while (true)
        {
            Quaternion newDir = Quaternion.LookRotation(snowTransform.position - bearTransform.position);
            newDir = Quaternion.RotateTowards(bearTransform.rotation, newDir, Time.deltaTime * pandaWaveRotSpeed);
            bearTransform.rotation = newDir;
            if (newDir == bearLastRotation)
            {
                yield break;
            }
            bearLastRotation = newDir;
            yield return null;
        }
    }

    public void BearShovelingSound()
    {
        SoundManager.PlayWithInspectorVolume("bearShoveling", "BearInMapSounds", false, 0, 1);
    }
}
