/*
 * Runs the cat-and-hippo seesaw scene as an AnimalState. Entering starts both babies on the
 * seesaw, and the state finishes when the cat raises OnSeesawDone. Interrupting unhooks that
 * handler and stops both babies.
 */
using System.Collections;
using UnityEngine;

public class CatHippoDoubleSwingState : AnimalState {

  public BabyHippo babyHippo;
  public BabyCat babyCat;

  void Awake() {
    base.Awake();
    EnterState = PlaySeesaw;
  }

  public override void InterruptState() {
    base.InterruptState();
    babyCat.OnSeesawDone -= OnSeesawDoneHandler;
    babyHippo.Interrupt();
    babyCat.Interrupt();
  }

  IEnumerator PlaySeesaw() {
    babyCat.OnSeesawDone += OnSeesawDoneHandler;

    babyCat.StartPlaySeesaw();
    babyHippo.StartPlaySeesaw();

    yield return null;
  }

  void OnSeesawDoneHandler() {
    babyCat.OnSeesawDone -= OnSeesawDoneHandler;
    SendStateFinishEvent();
  }

}
