/*
 * A touchable stamp standing for animalTypeAddressee. A touch plays a sound and raises
 * OnStampSelected. PlaySelectedAnimation pulses it: it scales to 1.3 over 0.4 s with a back ease,
 * returns to 1 over 0.4 s, and then raises OnStampAnimationPlayed. The two tween callbacks are
 * passed by name with this gameObject as target, so renaming OnStampScaledUp or OnStampScaledDown
 * breaks the chain.
 */
using UnityEngine;

public class StampOnBoard : MonoBehaviour {

	public delegate void StampHandler(StampOnBoard stamp);
	public AnimalType animalTypeAddressee = AnimalType.Cow;
	
	public event StampHandler OnStampSelected;
	public event StampHandler OnStampAnimationPlayed;
	
	void Start () {
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += SelectStamp;
	}
	
	public void PlaySelectedAnimation(){
		LeanTweenParams tween = new LeanTweenParams();
		tween.easeType = LeanTweenType.easeInOutBack;
		tween.onComplete = "OnStampScaledUp";
		tween.onCompleteTarget = gameObject;
		LeanTween.scale(gameObject, new Vector3(1.3f, 1.3f, 1.3f), 0.4f, tween.ToHash());
	}
	
	void OnStampScaledUp(){
		LeanTweenParams tween = new LeanTweenParams();
		tween.easeType = LeanTweenType.easeInOutCubic;
		tween.onComplete = "OnStampScaledDown";
		tween.onCompleteTarget = gameObject;
		LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.4f, tween.ToHash());
	}
	
	void OnStampScaledDown(){
		if (OnStampAnimationPlayed != null) {
			OnStampAnimationPlayed(this);
		}
	}
	
	void SelectStamp(UnityInputDetectorTouch touch){
		SoundManager.PlayOneShot("SelectAnimal");
		if(OnStampSelected != null){
			OnStampSelected(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
