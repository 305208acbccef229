/*
 * Walks the dog along the DogPathGotoBone path, then hands it the bone and finishes the state.
 * Waving is allowed throughout the walk. A wave pauses both sequences and plays standwave for two
 * seconds, and StopWaving then resumes the walk.
 */
using UnityEngine;
using System.Collections;

public class DogStateGotoBone : DogAnimalState {

  public DogBone bone;
  public Transform boneAttachPoint;

  void Awake() {
    base.Awake();
    EnterState = GotoBone;
  }

  IEnumerator GotoBone() {
    canWave = true;
    dogModelAnimator.CrossFade("walk", 0.2f);

    dogPathAnimationSequence.AddOnceAnimation("DogPathGotoBone", "OnGotoBoneFinished", 0.2f);
    dogPathAnimationSequence.PlaySequence();
    while (dogPathAnimationSequence.isRunning) {
      yield return null;
    }

    AttachBone();
    // Reset so waving is possible again in the next state.
    hasWaved = false;
    SendStateFinishEvent();
  }

  void AttachBone() {
    // The bone eases onto the dog's attach point over half a second.
    dogBone.AttachTo(dogBoneAttachPoint);
  }

  private bool isWaving;
  protected override void PlayWavingAnimation() {
    base.PlayWavingAnimation();
    dogPathAnimator.speed = 0;
    dogPathAnimationSequence.Pause();
    dogModelAnimationSequence.Pause();
    dogModelAnimator.CrossFade("standwave", 0.05f);
    Invoke("StopWaving", 2);
    isWaving = true;
  }

  public override void PauseAnimations() {
    dogModelAnimationSequence.Pause();
    dogPathAnimationSequence.Pause();
    dogModelAnimator.speed = 0;
    dogPathAnimator.speed = 0;

    if (isWaving) {
      CancelInvoke("StopWaving");
    }
  }

  public override void PlayAnimations() {
    dogModelAnimationSequence.Resume(0.05f);
    dogModelAnimator.speed = 1;

    if (isWaving) {
      // Waving restarts its full two-second wait, and the path stays frozen until StopWaving.
      Invoke("StopWaving", 2);
    } else {
      dogPathAnimationSequence.Resume(0.05f);
      dogPathAnimator.speed = 1;
    }
  }

  private void StopWaving() {
    isWaving = false;
    CancelInvoke("StopWaving");
    StopWaveAtPanda();
    dogPathAnimationSequence.Resume(0.05f);
    dogModelAnimationSequence.Resume(0.05f);
    dogPathAnimator.speed = 1;
    dogModelAnimator.CrossFade("walk", 0.05f);
  }
}
