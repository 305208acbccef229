/*
 * Base for the dog's states. On waking it copies references from the Dog component on the same
 * GameObject and gets an AnimationSequence for the model and path animators. It also pauses,
 * resumes and interrupts both sequences, and runs the wave at the panda. WaveAtPanda starts a
 * per-frame check that waves once the head is watching the panda while canWave is set, and
 * hasWaved stops it repeating until it is reset.
 */
using UnityEngine;
using System.Collections;

public class DogAnimalState : AnimalState {

  protected Animator dogModelAnimator;
  protected Animator dogPathAnimator;

  protected LookObject headLookObject;
  protected LookObject bodyLookObject;

  protected AnimationSequence dogPathAnimationSequence;
  protected AnimationSequence dogModelAnimationSequence;

  protected DogBone dogBone;
  protected Transform dogBoneAttachPoint;

  /// <summary>
  /// Guards the copy in Awake so it happens once per component.
  /// </summary>
  protected bool initialized = false;

  protected bool canWave = false;
  protected bool hasWaved = false;
  protected string waveAnimation = string.Empty;
  protected string waveReturnAnimation = string.Empty;

  protected override void Awake() {
    base.Awake();
    if (!initialized) {
      Dog dog = GetComponent<Dog>();
      dogModelAnimator = dog.dogModelAnimator;
      dogPathAnimator = dog.dogPathAnimator;
      headLookObject = dog.headLookObject;
      bodyLookObject = dog.bodyLookObject;
      dogBone = dog.dogBone;
      dogBoneAttachPoint = dog.dogBoneAttachPoint;
      InitializeAnimationSequence(dogModelAnimator, out dogModelAnimationSequence);
      InitializeAnimationSequence(dogPathAnimator, out dogPathAnimationSequence);
      initialized = true;
    }
  }

  private void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence) {
    // An existing AnimationSequence on the animator's object is reused, otherwise one is added, so
    // states sharing an animator share one sequence.
    anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
    if (anAnimationSequence == null) {
      anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
    }
    anAnimationSequence.Initialize(anAnimator);
  }

  #region Interruption

  public override void InterruptState() {
    dogModelAnimationSequence.Stop();
    dogPathAnimationSequence.Stop();
    dogPathAnimator.Play("EmptyState");
    dogModelAnimator.Play("EmptyState");
    hasWaved = false;
    dogBone.Detach();
    // The bone is detached on any interruption, so a state left mid-carry returns the bone to its
    // resting place.
    base.InterruptState();
  }

  #endregion

  #region Pause and Resume

  public override void PauseAnimations() {
    dogModelAnimationSequence.Pause();
    dogPathAnimationSequence.Pause();
    dogModelAnimator.speed = 0;
    dogPathAnimator.speed = 0;
  }

  public override void PlayAnimations() {
    dogModelAnimationSequence.Resume(0.05f);
    dogPathAnimationSequence.Resume(0.05f);
    dogModelAnimator.speed = 1;
    dogPathAnimator.speed = 1;
  }

  #endregion

  #region Wave

  public override void WaveAtPanda() {
    if (!hasWaved) {
      StartLookAtPanda();
      // Started by name so that StopWaveAtPanda can stop it with StopCoroutine(string).
      StartCoroutine("WaitingForWaving");
    }
  }

  /// <summary>
  /// hasWaved is cleared here, so a later WaveAtPanda can start the check again.
  /// </summary>
  public override void StopWaveAtPanda() {
    hasWaved = false;
    StopLookAtPanda();
    StopCoroutine("WaitingForWaving");
  }

  IEnumerator WaitingForWaving() {
    while (true) {
      if (canWave) {
        StartLookAtPanda();
        if (headLookObject.isWatchingTarget && !hasWaved) {
          PlayWavingAnimation();
        }
      } else {
        StopLookAtPanda();
      }
      yield return null;
    }
  }

  protected virtual void PlayWavingAnimation() {
    // Set before notifying the state machine, so the waiting loop does not wave again on the next
    // frame.
    hasWaved = true;
    AnimalMapScenes.GetAnimalFromType(AnimalType.Dog).animalStateMachine.HasWaved();
  }

  protected virtual void StartLookAtPanda() {
    if (headLookObject != null) {
      headLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
    }
    if (bodyLookObject != null) {
      bodyLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
    }
  }

  protected virtual void StopLookAtPanda() {
    if (headLookObject != null) {
      headLookObject.StopLookingAtTarget();
    }
    if (bodyLookObject != null) {
      bodyLookObject.StopLookingAtTarget();
    }
  }

  #endregion

}
