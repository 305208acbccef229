/*
 * Plays the dog crouching and brushing for a while, with a brush attached at brushAttachPoint and
 * shrunk away afterward, then finishes the state. Waving at the panda is not allowed until the
 * crouch finishes. A wave freezes both animation sequences and plays crouchWave for two seconds,
 * after which StopWaving resumes brushing.
 */
using UnityEngine;
using System.Collections;

public class DogStateCleaning : DogAnimalState {

  public Transform brush;
  public Transform brushAttachPoint;
  private Transform brushInitParent;
  private bool isWaving;

  void Awake() {
    base.Awake();
    // The brush starts scaled to zero, so it stays hidden until AttachBrush tweens it up.
    brush.localScale = Vector3.zero;
    brushInitParent = brush.parent;
    EnterState = Cleaning;
  }

  public override void InterruptState() {
    base.InterruptState();
    DetachBrush();
  }

  IEnumerator Cleaning () {
    canWave = false;
    dogModelAnimationSequence.AddOnceAnimation("toCrouch", "OnToCrouchFinished", 0.05f);
    dogModelAnimationSequence.PlaySequence();

    while (dogModelAnimationSequence.isRunning) {
      yield return null;
    }

    AttachBrush();
    canWave = true;
    float randomDuration = Random.Range(15.0f, 10.0f);
    dogModelAnimationSequence.AddLoopingAnimation("cleaning", 0.2f, randomDuration);
    dogModelAnimationSequence.PlaySequence();

    while (dogModelAnimationSequence.isRunning) {
      yield return null;
    }

    DetachBrush();
    // Clearing hasWaved lets the next state wave again.
    hasWaved = false;
    SendStateFinishEvent();
  }

  void AttachBrush() {
    LeanTween.scale(brush.gameObject, Vector3.one, 0.25f);
    brush.parent = brushAttachPoint;
    brush.localPosition = Vector3.zero;
    brush.localRotation = Quaternion.identity;
  }

  void DetachBrush() {
    LeanTween.scale(brush.gameObject, Vector3.zero, 0.25f);
    brush.parent = brushInitParent;
    brush.localPosition = Vector3.zero;
    brush.localRotation = Quaternion.identity;
  }

  protected override void PlayWavingAnimation() {
    base.PlayWavingAnimation();
    // The brushing sound is cut so it does not play over the wave.
    SoundManager.Stop("dogBrushingBone", "DogInMapSounds", 0f);
    dogPathAnimator.speed = 0;
    dogPathAnimationSequence.Pause();
    dogModelAnimationSequence.Pause();
    dogModelAnimator.CrossFade("crouchWave", 0.05f);
    Invoke("StopWaving", 2);
    isWaving = true;
  }

  public override void PauseAnimations() {
    dogModelAnimationSequence.Pause();
    dogPathAnimationSequence.Pause();
    dogModelAnimator.speed = 0;
    dogPathAnimator.speed = 0;

    if (isWaving) {
      // The pending StopWaving is cancelled while paused; PlayAnimations schedules it again with a
      // full two seconds, not the time left.
      CancelInvoke("StopWaving");
    }
  }

  public override void PlayAnimations() {
    dogModelAnimationSequence.Resume(0.05f);
    dogModelAnimator.speed = 1;
    
    // While waving, the path stays frozen until StopWaving resumes it.
    if (isWaving) {
      Invoke("StopWaving", 2);
    } else {
      dogPathAnimationSequence.Resume(0.05f);
      dogPathAnimator.speed = 1;
    }
  }

  private void StopWaving() {
    isWaving = false;
    // Cancelling again removes any duplicate StopWaving left over from a pause and resume.
    CancelInvoke("StopWaving");
    StopWaveAtPanda();
    dogPathAnimationSequence.Resume(0.05f);
    dogModelAnimationSequence.Resume(0.05f);
    dogPathAnimator.speed = 1;
    dogModelAnimator.CrossFade("cleaning", 0.05f);
  }

  void DogCleaningSound() {
    SoundManager.PlayWithInspectorVolume("dogBrushingBone", "DogInMapSounds");
  }
}
