/*
 * Runs the swing-and-slide scene. Entering sends the hippo down the slide and the cat to the swing
 * at the same time. The state finishes when the cat raises OnSwingDone after walking off the
 * swing.
 */
using System.Collections;
using UnityEngine;

public class CatSwingHippoSlideState : AnimalState {

  public BabyHippo babyHippo;
  public BabyCat babyCat;

  void Awake() {
    base.Awake();
    EnterState = CatSwingHippoSlide;
  }

  public override void InterruptState() {
    base.InterruptState();
    babyCat.OnSwingDone -= OnSwingDoneHandler;
    babyHippo.Interrupt();
    babyCat.Interrupt();
  }

  IEnumerator CatSwingHippoSlide() {
    babyCat.OnSwingDone += OnSwingDoneHandler;

    babyHippo.StartSlide();
    babyCat.StartSwing();

    yield return null;
  }

  void OnSwingDoneHandler() {
    babyCat.OnSwingDone -= OnSwingDoneHandler;
    SendStateFinishEvent();
  }

  /// <summary>
  /// Pausing also reaches the babies, which in turn freeze their swing, slide and seesaw animators.
  /// </summary>
  public override void PauseAnimations() {
    base.PauseAnimations();
    babyCat.PauseAnimations();
    babyHippo.PauseAnimations();
  }

  public override void PlayAnimations() {
    base.PlayAnimations();
    babyCat.PlayAnimations();
    babyHippo.PlayAnimations();
  }
}
