/*
 * Carries the hippo around a slide loop by parenting it to a moving path point, and switches it
 * between climbing, sliding and walking from the slide animation's callbacks. A run starts in
 * MoveObjectAlongPath and ends once enough climbs are counted. At that point the hippo is put back
 * and OnSlideFinishedEvent is raised.
 */
using UnityEngine;

public class Slide : MonoBehaviour {

  private Animator slideAnimator;
  public Transform pathPoint;

  private Animator hippoAnimator;
  private Transform hippoOriginalParent;

  public delegate void SlideEvent();
  public event SlideEvent OnSlideFinishedEvent;

  private int slideCountMax;
  private int slideCount;

  private bool wasWalking = false;

  void Awake() {
    slideAnimator = GetComponent<Animator>();
  }

  public void MoveObjectAlongPath(Animator hippo, int aSlideCountMax) {
    slideCountMax = aSlideCountMax;
    slideCount = 0;

    hippoOriginalParent = hippo.transform.parent;
    hippoAnimator = hippo;
    pathPoint.AddChild(hippoAnimator.transform);

    slideAnimator.speed = 1.0f;
    slideAnimator.Play("HippoMoveAroundSlide", 0, 0.0f);
    hippoAnimator.CrossFade("Climb", 0.0f);
  }

  // Should always play this before plays any state, for stopping previous state.
  public void Interrupt() {
    Reset();
  }

  public void Play() {
    if (wasWalking) {
      slideAnimator.speed = 0.7f;
    } else {
      slideAnimator.speed = 1.0f;
    }
  }

  /// <summary>
  /// A speed of 0.7 only comes from the walking part, so wasWalking records that before zeroing;
  /// Play then restores 0.7 instead of 1.0.
  /// </summary>
  public void Pause() {
    if (slideAnimator.speed == 0.7f) {
      wasWalking = true;
    } else {
      wasWalking = false;
    }
    slideAnimator.speed = 0;
  }

  void OnReadyToSlide() {
    hippoAnimator.CrossFade("Slide", 0.0f);

    Invoke("PlayHippoLaughingSound", 0.2f);
  }

  void PlayHippoLaughingSound() {
    SoundManager.PlayWithInspectorVolume("hippoLaughing", "CowInMapSounds");
  }

  void OnSlideFinished() {
    // With slideCountMax 1, the first finish sees 0 < 1 and walks back. After OnReadyToClimb
    // raises the count to 1, the next finish ends the run.
    if (slideCount < slideCountMax) {
      hippoAnimator.CrossFade("Walking", 0.2f);

      slideAnimator.speed = 0.7f;
    } else {
      Reset();

      if (OnSlideFinishedEvent != null) {
        OnSlideFinishedEvent();
      }
    }
  }

  void OnReadyToClimb() {
    slideAnimator.speed = 1.0f;

    hippoAnimator.CrossFade("Climb", 0.2f);

    slideCount += 1;
  }

  void Reset() {
    // Clearing hippoOriginalParent makes a repeat Reset leave the hippo alone and only rewind the
    // slide to WaitForHippo.
    if (hippoOriginalParent != null) {
      hippoAnimator.transform.parent = hippoOriginalParent;
      LeanTween.moveLocal(hippoAnimator.gameObject, Vector3.zero, 0.2f);
      LeanTween.rotateLocal(hippoAnimator.gameObject, Vector3.zero, 0.2f);
      hippoOriginalParent = null;
    }
    slideAnimator.Play("WaitForHippo", 0, 0.0f);
  }

}
