/*
 * Plays the seesaw with the cat and hippo attached to its two seat points. CatClimbUp records
 * their parents, attaches both and starts the chain: cat up, hippo up, repeated seesawing, hippo
 * off, cat off. Each step after the first is begun by a seesaw animation callback. The last
 * callback puts both animals back under their old parents and raises OnCatOffFinishedEvent.
 */
using UnityEngine;

public class Seesaw : MonoBehaviour {

  private Animator seesawAnimator;
  public Transform catPoint;
  public Transform hippoPoint;

  private Animator catAnimator;
  private Transform originalCatParent;

  private Animator hippoAnimator;
  private Transform originalHippoParent;

  public delegate void SeesawEvent();
  public event SeesawEvent OnCatOffFinishedEvent;

  /// <summary>
  /// Counts replays after the first round of seesawing, up to seesawPlayCountMax.
  /// </summary>
  private int seesawPlayCount = 0;
  private int seesawPlayCountMax = 0;

  void Awake() {
    seesawAnimator = GetComponent<Animator>();
  }

  public void CatClimbUp(Animator aCatAnimator, Animator aHippoAnimator, int aSeesawPlayCountMax) {
    seesawPlayCountMax = aSeesawPlayCountMax;
    seesawPlayCount = 0;
    this.catAnimator = aCatAnimator;
    originalCatParent = catAnimator.transform.parent;
    catPoint.AddChild(catAnimator.transform);

    hippoAnimator = aHippoAnimator;
    originalHippoParent = hippoAnimator.transform.parent;
    hippoPoint.AddChild(hippoAnimator.transform);

    catAnimator.CrossFade("ClimbSeesaw", 0.2f);
    seesawAnimator.Play("CatUp");
    SoundManager.Play("hippoup", "CowInMapSounds");
  }

  // Should always play this before plays any state, for stopping previous state.
  public void Interrupt() {
    // The animals are detached after the seesaw is stopped; the unattach helpers skip any animal
    // that was never attached.
    seesawAnimator.Play("EmptyState");
    UnattachCat();
    UnattachHippo();
  }

  public void Play() {
    seesawAnimator.speed = 1.0f;
  }
  
  public void Pause() {
    seesawAnimator.speed = 0;

    // Sounds fade out over 0.3 seconds on pause, and Play does not restart them.
    SoundManager.Stop("hippoup", "CowInMapSounds", 0.3f);
    SoundManager.Stop("catup", "CowInMapSounds", 0.3f);
    SoundManager.Stop("catDownVoice", "CowInMapSounds", 0.3f);
  }

  void HippoClimbUp() {
    hippoAnimator.CrossFade("OnSeesaw", 0.05f);
    seesawAnimator.Play("HippoUp");
    SoundManager.Play("catup", "CowInMapSounds");
  }

  void PlaySeesawing() {
    seesawAnimator.Play("Seesawing", 0, 0.0f);
    // Both animals cross-fade from normalized time 0, so each round starts in step with the
    // seesaw.
    hippoAnimator.CrossFade("Seesawing", 0.05f, 0, 0.0f);
    catAnimator.CrossFade("Seesawing", 0.05f, 0, 0.0f);
    SoundManager.Play("hippoup", "CowInMapSounds");
  }

  void OnCatGoingUp() {
    SoundManager.Play("catup", "CowInMapSounds");
  }

  void OnHippoGoingUp() {
    SoundManager.Play("hippoup", "CowInMapSounds");
    SoundManager.PlayWithInspectorVolume("catDownVoice", "CowInMapSounds");
  }

  void HippoOff() {
    seesawAnimator.Play("HippoOff");
    hippoAnimator.CrossFade("Offseesaw", 0.2f);
    SoundManager.Play("catup", "CowInMapSounds");
  }

  void CatOff() {
    seesawAnimator.Play("CatOff");
    catAnimator.CrossFade("OffSeesaw", 0.2f);
    SoundManager.Play("hippoup", "CowInMapSounds");
  }

  void UnattachHippo() {
    if (hippoAnimator != null) {
      hippoAnimator.transform.parent = originalHippoParent;
      LeanTween.moveLocal(hippoAnimator.gameObject, Vector3.zero, 0.2f);
      LeanTween.rotateLocal(hippoAnimator.gameObject, Vector3.zero, 0.2f);
    }
  }

  void UnattachCat() {
    if (catAnimator != null) {
      catAnimator.transform.parent = originalCatParent;
      LeanTween.moveLocal(catAnimator.gameObject, Vector3.zero, 0.2f);
      LeanTween.rotateLocal(catAnimator.gameObject, Vector3.zero, 0.2f);
    }
  }

  //Seesaw events

  void OnCatUpFinished() {
    HippoClimbUp();
  }

  void OnHippoUpFinished() {
    PlaySeesawing();
  }

  void OnSeesawingFinished() {
    // With a maximum of 3, the finishes at counts 0, 1 and 2 replay and raise the count to 3. The
    // fourth finish starts HippoOff, making four rounds in all.
    if (seesawPlayCount < seesawPlayCountMax) {
      PlaySeesawing();
      seesawPlayCount += 1;
    } else {
      HippoOff();
    }
  }

  void OnCatOffFinished() {
    // Parents are restored before OnCatOffFinishedEvent, so both animals are already free when
    // BabyCat raises OnSeesawDone.
    UnattachCat();
    UnattachHippo();

    if (OnCatOffFinishedEvent != null) {
      OnCatOffFinishedEvent();
    }
  }

  void OnHippoOffFinished() {
    // The hippo is set to Idle as the cat's CatOff begins.
    hippoAnimator.CrossFade("Idle", 0.2f);
    CatOff();
  }

}
