/*
 * Moves the baby hippo through the slide and seesaw scenes. StartSlide walks it to the slide and
 * hands its model to Slide for one counted climb. When the slide finishes, WalkToSeeSaw shows the
 * seesaw, calls the cat off the swing through BabyCat.GoToSeesaw, watches the cat's head and walks
 * to the seesaw. StartPlaySeesaw only places the hippo and sets it idle; after that, Seesaw,
 * started from BabyCat, moves its model.
 */
using System.Collections;
using UnityEngine;

public class BabyHippo : CowSceneCharacters {

  public Slide slide;
  public BabyCat babyCat;
  public Transform initialSeesawPosition;

  public Seesaw seesaw;
  public Transform catHead;

  public delegate void BabyHippoEvent();
  public event BabyHippoEvent OnSlideDone;
  public event BabyHippoEvent OnDoubleSwingDone;

  private LookObject lookObject;

  // Use this for initialization
  override protected void Awake() {
    base.Awake();
    slide.OnSlideFinishedEvent += HandleOnSlideFinishedEvent;
    // LookObject is taken from this GameObject; StopLookingAt and WalkToSeeSaw rely on it.
    lookObject = GetComponent<LookObject>();
  }

  // Should always play this before plays any state, for stopping previous state.
  public void Interrupt() {
    StopAllCoroutines();
    rootAnimator.Play("Empty State");
    modelAnimator.Play("Empty State");
    rootAnimationSequence.Stop();
    modelAnimationSequence.Stop();

    // This also resets the seesaw and slide, since BabyCat.Interrupt only resets the swing.
    seesaw.Interrupt();
    slide.Interrupt();
  }

  public override void PauseAnimations() {
    base.PauseAnimations();
    slide.Pause();
  }

  public override void PlayAnimations() {
    base.PlayAnimations();
    slide.Play();
  }

  #region Slide

  public void StartSlide() {
    StopAllCoroutines();
    StartCoroutine(Slide());
  }

  IEnumerator Slide() {
    //Play walk animation a litle bit
    rootAnimationSequence.AddOnceAnimation("WalkingToSlideRoot", "OnWalkingToSlideRootFinished", 0.2f);
    modelAnimator.CrossFade("Walking", 0.2f);
    yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));

    modelAnimator.CrossFade("Climb", 0.2f);
    slide.MoveObjectAlongPath(modelAnimator, 1);
    rootAnimator.Play("WalkingToSeesawInitialPosition");
  }

  void HandleOnSlideFinishedEvent() {
    StartCoroutine(WalkToSeeSaw());
  }

  IEnumerator WalkToSeeSaw() {
    rootAnimator.Play("WalkingToSeesawInitialPosition");
    modelAnimationSequence.AddOnceAnimation("ShowSeesaw", "OnShowSeesawFinished", 0.2f);
    SoundManager.PlayWithInspectorVolume("hippoCallCat", "CowInMapSounds");
    // ShowSeesaw and then a one-second Idle loop both play before the hippo starts walking to the
    // seesaw.
    modelAnimationSequence.AddLoopingAnimation("Idle", 0.2f, 1f);

    babyCat.GoToSeesaw();

    lookObject.StartLookAtTarget(catHead);

    yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));

    // No blend time here, so the root switches to WalkingToSeesaw at once.
    rootAnimationSequence.AddOnceAnimation("WalkingToSeesaw", "OnWalkingToSeesawFinished", 0f);
    modelAnimator.CrossFade("Walking", 0.2f);
    yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));
    modelAnimator.CrossFade("Idle", 0.2f);
  }

  public void StopLookingAt() {
    lookObject.StopLookingAtTarget();
  }

  #endregion

  #region Seesaw

  public void StartPlaySeesaw() {
    rootAnimator.Play("SeesawOriginalPosition");
    modelAnimator.CrossFade("Idle", 0.2f);
  }

  #endregion
}
