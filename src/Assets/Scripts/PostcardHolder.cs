/*
 * One postcard slot that can be lifted to a show point and returned. Start records its local pose
 * and parent; BringFront reparents the slot and tweens it to the point; PutBack tweens it home.
 * Touch input is switched off during each move, and the tween completion callbacks, named as
 * strings, turn it back on. SelectPostcard only raises OnPostcardSelected, and the manager decides
 * what moves.
 */
using UnityEngine;

public class PostcardHolder : MonoBehaviour {

	public delegate void PostcardHolderHandler(PostcardHolder postcardHolder);
	public event PostcardHolderHandler OnPostcardSelected;

	public Postcard postcard {get; private set;}

	public PostcardType postcardType;
	Vector3 originalLocalPos;
	Vector3 originalScale;
	Vector3 originalRotation;
	Transform originlParent;
	bool isSelected = false;
	Vector3 originalColliderSize;

	void Start () {
		// The pose and parent are recorded once so PutBack can return the slot exactly.
		postcard = GetComponentInChildren<Postcard>();
		originalLocalPos = transform.localPosition;
		originalScale = transform.localScale;
		originalRotation = transform.localRotation.eulerAngles;
		originlParent = transform.parent;
	}
	
	public void SelectPostcard()
	{
		if(OnPostcardSelected != null)
			OnPostcardSelected(this);
	}

	public void RecreatePostcard()
	{
	}
	
	void CreateCard()
	{
		postcard = MailFactory.mailFactory.GeneratePostcard(postcardType);
		postcard.transform.parent = transform;
		postcard.transform.localPosition = Vector3.zero;
		postcard.transform.localEulerAngles = Vector3.zero;
		postcard.transform.localScale = Vector3.one;
		postcard.hasDraw = true;
	}

	public void BringFront(Transform showPoint)
	{
		isSelected = true;
		TriggerTouch(false);

		transform.parent = showPoint;

		LeanTweenParams tweenParams = new LeanTweenParams();
		// First a 0.2 s lift of 0.1 up and 0.1 forward; then, after a 0.2 s delay, the slot moves
		// to the show point's origin and loses its rotation.
		LeanTween.moveY(gameObject, transform.position.y + 0.1f, 0.2f, tweenParams.ToHash());
		LeanTween.moveLocalZ(gameObject, transform.localPosition.z + 0.1f, 0.2f, tweenParams.ToHash());

		LeanTweenParams tweenPara1 = new LeanTweenParams();
		tweenPara1.delay = 0.2f;
		LeanTween.moveLocal(gameObject, Vector3.zero, 0.2f, tweenPara1.ToHash());

		LeanTweenParams tweenParams2 = new LeanTweenParams();
		tweenParams2.delay = 0.2f;
		// LeanTween calls this name on the GameObject, so it must match DringFrontDone exactly.
		tweenParams2.onComplete = "DringFrontDone";
		tweenParams2.onCompleteTarget = gameObject;
		LeanTween.rotateLocal(gameObject, Vector3.zero, 0.2f, tweenParams2.ToHash());

		// The collider grows to 5 x 5 x 0.2 while the card is shown; its old size is saved here
		// for PutBack.
		originalColliderSize = GetComponent<BoxCollider>().size;
		GetComponent<BoxCollider>().size = new Vector3(5f, 5f, 0.2f);

		Invoke("PlayCardAppearSound", 0.2f);
	}

	void PlayCardAppearSound()
	{
		SoundManager.PlayWithInspectorVolume("PapercardIn", string.Empty, false, 0, 1);
	}
	
	void DringFrontDone()
	{
		TriggerTouch(true);
	}

	public void PutBack(bool withSound)
	{
		isSelected = false;
		TriggerTouch(false);

		transform.parent = originlParent;

		LeanTweenParams tweenParams = new LeanTweenParams();
		LeanTween.moveLocal(gameObject, originalLocalPos, 0.2f, tweenParams.ToHash());
		
		LeanTweenParams tweenParams2 = new LeanTweenParams();
		tweenParams2.onComplete = "OnPutBack";
		LeanTween.rotateLocal(gameObject, originalRotation, 0.2f, tweenParams2.ToHash());

		LeanTween.scale(gameObject, originalScale, 0.2f);

		// Restores the size that BringFront saved.
		GetComponent<BoxCollider>().size = originalColliderSize;

		if(withSound == true)
			PlayCardBackSound();
	}

	void PlayCardBackSound()
	{
		SoundManager.PlayWithInspectorVolume("PapercardOut", string.Empty, false, 0, 1);
	}

	void OnPutBack()
	{
		TriggerTouch(true);
	}

	void TriggerTouch(bool trigger)
	{
		GetComponent<UnityInputDetectorBehaviour>().enabled = trigger;
	}

	public bool IsSelected()
	{
		return isSelected;
	}
}
