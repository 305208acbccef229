/*
 * Puts the cat on a swing and plays it through walk-up, swinging, stopping and jumping off, with
 * the swing and cat animators kept in step. Animation callbacks chain these stages, and StopSwing,
 * called by BabyCat.GoToSeesaw, ends the swinging. After the cat jumps off, it is returned to its
 * old parent and OnGotOffEvent is raised.
 */
using UnityEngine;

public class Swing : MonoBehaviour {

  public Transform catPoint;
  private Animator catAnimator;
  private Transform catOriginalParent;

  private Animator swingAnimator;

  public delegate void SwingEvent();
  public event SwingEvent OnGotOffEvent;

  void Awake() {
    swingAnimator = GetComponent<Animator>();
  }

  public void ClimbOnSwing(Animator aCatAnimator) {
    this.catAnimator = aCatAnimator;
    catOriginalParent = catAnimator.transform.parent;
    catPoint.AddChild(catAnimator.transform);
    LeanTween.moveLocal(catAnimator.gameObject, Vector3.zero, 0.5f);

    swingAnimator.Play("WalkToSwing");
    catAnimator.CrossFade("WalkToSwing", 0.08f);
  }

  void OnSwingSoundStart() {
    SoundManager.PlayWithInspectorVolume("swing", "CowInMapSounds", true);
  }

  public void StopSwing() {
    swingAnimator.CrossFade("SwingStop", 0.3f);
    catAnimator.CrossFade("SwingStop", 0.3f);
  }

  // Should always play this before plays any state, for stopping previous state.
  public void Interrupt() {
    // catAnimator stays set after this, so each later Interrupt puts the cat back under
    // catOriginalParent again.
    if (catAnimator != null) {
      catAnimator.transform.parent = catOriginalParent;
      LeanTween.moveLocal(catAnimator.gameObject, Vector3.zero, 0.2f);
      LeanTween.rotateLocal(catAnimator.gameObject, Vector3.zero, 0.2f);
    }
    swingAnimator.Play("Empty State");
  }

  public void Pause() {
    swingAnimator.speed = 0;
    // The looping swing sound is faded out here, and Play does not restart it.
    SoundManager.Stop("swing", "CowInMapSounds", 0.3f);
  }

  public void Play() {
    swingAnimator.speed = 1;
  }

  void StartSwing() {
    swingAnimator.Play("Swinging");
    catAnimator.CrossFade("Swinging", 0.08f);
  }

  void GetOffSwing() {
    swingAnimator.Play("JumpOffSwing");
    catAnimator.CrossFade("JumpOffSwing", 0.08f);
  }

  //Events callbacks

  void OnClimbedOnSwing() {
    StartSwing();
  }

  void OnStoppedSwinging() {
    GetOffSwing();
    SoundManager.Stop("swing", "CowInMapSounds", 0f);
  }

  /// <summary>
  /// The parent is restored before the tweens, so the zero position and rotation are taken in the
  /// original parent's space.
  /// </summary>
  void OnGotOff() {
    catAnimator.transform.parent = catOriginalParent;
    LeanTween.moveLocal(catAnimator.gameObject, Vector3.zero, 0.5f);
    LeanTween.rotateLocal(catAnimator.gameObject, Vector3.zero, 0.5f);
    swingAnimator.Play("Empty State");

    if (OnGotOffEvent != null) {
      OnGotOffEvent();
    }
  }

}
