/*
 * Moves the baby cat through the swing and seesaw scenes. StartSwing walks it to the swing and
 * hands its model to Swing. When BabyHippo calls GoToSeesaw the swing stops, and after the cat
 * gets off it walks to the seesaw and raises OnSwingDone. StartPlaySeesaw hands both babies'
 * models to Seesaw, and OnSeesawDone is raised when the cat is off again.
 */
using System.Collections;
using UnityEngine;

public class BabyCat : CowSceneCharacters {

  public Swing swing;
  public Seesaw seesaw;

  public delegate void BabyCatEvent();
  public event BabyCatEvent OnSeesawDone;
  public event BabyCatEvent OnSwingDone;

  public BabyHippo babyHippo;

  // Use this for initialization
  override protected void Awake() {
    base.Awake();
    swing.OnGotOffEvent += HandleOnGotOffEvent;
    seesaw.OnCatOffFinishedEvent += HandleOnCatOffFinishedEvent;
  }

  public void StartSwing() {
    // Stopping earlier coroutines keeps an older Swing or GoToSeesawCoroutine from running
    // alongside this one.
    StopAllCoroutines();
    StartCoroutine(Swing());
  }
  

  public override void PauseAnimations() {
    base.PauseAnimations();
    swing.Pause();
    seesaw.Pause();
  }

  public override void PlayAnimations() {
    base.PlayAnimations();
    swing.Play();
    seesaw.Play();
  }

  // Should always play this before plays any state, for stopping previous state.
  public void Interrupt() {
    StopAllCoroutines();
    rootAnimator.Play("Empty State");
    modelAnimator.Play("Empty State");
    rootAnimationSequence.Stop();
    modelAnimationSequence.Stop();
    // Only the swing is interrupted here. The seesaw and slide are interrupted through BabyHippo,
    // and both states call both babies' Interrupt.
    swing.Interrupt();
  }

  IEnumerator Swing() {

    // The root animation is to walk to swing
    rootAnimationSequence.AddOnceAnimation("WalkingToSwingRoot", "OnWalkingToSwingRootFinished", 0.2f);
    modelAnimator.CrossFade("Walking", 0.2f);
    // Waits for the PlayAnimationSequence coroutine to end before the cat climbs on.
    yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));

    swing.ClimbOnSwing(modelAnimator);

    rootAnimator.Play("WalkingToSeesawInitialPosition");
  }

  public void GoToSeesaw() {
    swing.StopSwing();
  }

  void HandleOnGotOffEvent() {
    StartCoroutine(GoToSeesawCoroutine());
  }
  IEnumerator GoToSeesawCoroutine() {
    SoundManager.PlayWithInspectorVolume("catLaughing", "CowInMapSounds");
    rootAnimationSequence.AddOnceAnimation("WalkingToSeesaw", "OnWalkingToSeesawFinished", 0.2f);
    modelAnimator.CrossFade("Walking", 0.2f);
    yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));

    if (OnSwingDone != null) {
      OnSwingDone();
    }
  }

  #region Seesaw

  public void StartPlaySeesaw() {
    rootAnimator.Play("SeesawOriginalPosition");
    babyHippo.StopLookingAt();
    // The 3 lets the seesaw repeat its swinging three times after the first round.
    seesaw.CatClimbUp(modelAnimator, babyHippo.modelAnimator, 3);
  }

  void HandleOnCatOffFinishedEvent() {
    if (OnSeesawDone != null) {
      OnSeesawDone();
    }
  }

  #endregion
}
