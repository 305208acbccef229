/*
 * Keeps the bird's Animator and parenting in step as the bear states pass the bird around. Start
 * records the bird's original parent and world position. StartFlying snaps the bird onto a given
 * transform, and GoToTheNest and Reset put it back under the recorded parent. Each frame, Update
 * mirrors a watched Renderer's enabled flag onto the bird, so the bird object is shown and
 * animated only while that renderer is enabled.
 */
using UnityEngine;

public class BearBirdAnimManager : MonoBehaviour {

	public BearStateGoingPlayBird bearStateGoingPlayBird;
	public BearStatePlayWithBird bearStatePlayBird;

	public LeanTweenPath pathToBear;
	public LeanTweenPath pathToNest;

	public LeanTweenPath jumpPathToOtherHand;
	public LeanTweenPath jumpPathToBasicHand;

	public Animator myAnimator;

	public GameObject birdObject;
	public Renderer rendererToKeepInMind;

	public Transform myTransform;

	public float rotationTime;
	public float jumpTime;
	public float flyingTime;

	bool isActive;

	Transform birdDefaultTransformParent;
	Vector3 birdDefaultPos;

	Vector3 defaultEulerAngles;

	public void Start(){
		myTransform = transform;

		birdDefaultTransformParent = transform.parent;
		birdDefaultPos = myTransform.position;
		defaultEulerAngles = myTransform.localEulerAngles;

		myAnimator.Play("idle");
	}

	/// <summary>
	/// Zeroes both this transform and the Animator's own transform locally, so the bird sits
	/// exactly on the target point whatever offset its animator child had.
	/// </summary>
	public void StartFlying(Transform targetPos){
		myTransform.parent = targetPos;

		myTransform.localPosition = Vector3.zero;
		myTransform.localRotation = Quaternion.identity;

		myAnimator.transform.localPosition = Vector3.zero;
		myAnimator.transform.localRotation = Quaternion.identity;
	}

	public void Update(){
		// The isActive check makes MakeActive or MakeDisabled run once per change of the
		// renderer's state, not every frame.
		if(rendererToKeepInMind.enabled && !isActive){
			MakeActive();
		}
		else if(!rendererToKeepInMind.enabled && isActive){
			MakeDisabled();
		}
	}

	public void GoToTheNest(){
		PlayIdle();
		myTransform.parent = birdDefaultTransformParent;
	}

	public void PlayFlyAnimation(){
		myAnimator.CrossFade("BirdFly", 0.5f);
	}

	/// <summary>
	/// The next Update re-syncs with the watched renderer, so this toggle lasts only while it
	/// agrees with that renderer.
	/// </summary>
	public void HideEventBird(){
		if(isActive){
			MakeDisabled();
		}
		else{
			MakeActive();
		}
	}

	public void NormalAnimOnBearHand(){
	}

	public void NormalAnimOnBearHandFinished(){
	}

	public void PlaySmoothAnimation(){
		myAnimator.CrossFade("holdBirdA", 0.1f);
	}

	public void PlayWaving(){
		myAnimator.CrossFade("BirdWave", 0.1f);
	}

	public void WavingFinished(){
		myAnimator.CrossFade("BirdFly", 0.5f);
	}

	public void PlayIdle(){
		myAnimator.CrossFade("idle", 0.1f);
	}

	public void Reset(){
		myAnimator.StopPlayback();
		LeanTween.cancel(gameObject);
		myTransform.parent = birdDefaultTransformParent;
		myTransform.position = birdDefaultPos;
	}

	public void MakeDisabled(){
		// A speed of 0 freezes the clip where it is, so it carries on from there when MakeActive
		// sets the speed back to 1.
		myAnimator.speed = 0;
		birdObject.SetActive(false);
		isActive = false;
	}

	public void MakeActive(){
		myAnimator.speed = 1;
		birdObject.SetActive(true);
		isActive = true;
	}
}
