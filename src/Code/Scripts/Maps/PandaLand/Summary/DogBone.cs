/*
 * Moves a bone between its resting place and another transform. Start records its local position,
 * rotation, scale and parent; AttachTo reparents it and eases it to the new parent's origin, and
 * Detach puts it back. Start has to have run before either call, since it sets myTransform.
 */
using UnityEngine;

public class DogBone : MonoBehaviour {

  private Vector3 initialPosition;
  private Quaternion initialRotation;
  private Transform initialParent;
  private Transform myTransform;
  private Vector3 initialScale;

  void Start () {
    myTransform = transform;
    initialPosition = myTransform.localPosition;
    initialParent = myTransform.parent;
    initialRotation = myTransform.localRotation;
    initialScale = myTransform.localScale;
  }

  public void AttachTo(Transform newParent) {
    myTransform.parent = newParent;
    LocalRotateTo(Quaternion.identity.eulerAngles, 0.5f);
    LocalMoveTo(Vector3.zero, 0.5f);
  }

  void LocalMoveTo(Vector3 targetPos, float time) {
    LeanTweenParams leanTweenParams = new LeanTweenParams();
    leanTweenParams.easeType = LeanTweenType.easeInQuad;

    LeanTween.moveLocal(gameObject, targetPos, time, leanTweenParams.ToHash());
  }

  void LocalRotateTo(Vector3 rotation, float time) {
    LeanTweenParams leanTweenParams = new LeanTweenParams();
    leanTweenParams.easeType = LeanTweenType.easeInQuad;

    LeanTween.rotateLocal(gameObject, rotation, time, leanTweenParams.ToHash());
  }

  public void Detach() {
    myTransform.parent = initialParent;
    // Scale is restored at once, while position and rotation ease back with easeInQuad over 0.25
    // seconds.
    myTransform.localScale = initialScale;
    LocalRotateTo(initialRotation.eulerAngles, 0.25f);
    LocalMoveTo(initialPosition, 0.25f);
  }
}
