/*
 * Turns a shelf slot into a touch target for the ParcelGift attached to it. Touching an unselected
 * slot raises OnGiftSelected, unselects the previously selected slot, plays the gift's selection
 * sound and slides this slot 0.2 units along negative x. selectedGift is static, so all holders
 * share one current selection, which Start and every AttachGift clear.
 */
using UnityEngine;
using System.Collections;

public class GiftHolder : MonoBehaviour {

    public delegate void GiftHolderEvent();

    public GiftType giftType;

    public ParcelGift parcelGift { get; private set; }

    public static GiftHolder selectedGift { get; private set; }
    public event GiftHolderEvent OnGiftSelected;
    
    private Vector3 initialPosition;

	// Use this for initialization
	void Start () 
	{
        // The world position captured here is the rest point that both the select offset and
        // UnselectGift tween from.
        initialPosition = transform.position;
        GetComponent<UnityInputDetectorBehaviour>().OnTouch += new UnityInputDetectorBehaviour.TouchHandler(OnTouchHandler);
        GiftHolder.selectedGift = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
    
    public void AttachGift( ParcelGift gift)
    {
        GiftHolder.selectedGift = null;

        this.giftType = gift.giftType;
        this.parcelGift = gift;

        parcelGift.PlaceOnShelf(this.transform);
    }

    public void Initialize()
    {
        UnselectGift();
    }

    private void OnTouchHandler(UnityInputDetectorTouch touch)
    {
        // Touches on the slot that is already selected do nothing, so repeated taps do not restart
        // the sound or the tween.
        if (selectedGift != this)
        {
            // The gift itself is told it was selected only when the event has subscribers.
            if(OnGiftSelected != null)
            {
                OnGiftSelected();
                parcelGift.GiftSelected();
            }

            if (selectedGift != null)
            {
                selectedGift.UnselectGift();
                selectedGift.parcelGift.GiftUnselected();
            }

            PlaySelectionSound();
            SelectGift();
            selectedGift = this;
        }
    }

    private void SelectGift()
    {
        // Cancelling first stops an unfinished select or unselect tween from competing with the
        // new one.
        LeanTween.cancel(this.gameObject);
        LeanTween.move(this.gameObject, initialPosition - (Vector3.right * 0.2f), 0.3f);
    }

    private void UnselectGift()
    {
        LeanTween.cancel(this.gameObject);
        LeanTween.move(this.gameObject, initialPosition, 0.3f);
    }

    public void StopPlayingSelectionSound()
    {
        // Stopping the coroutines also drops a pending delayed basketball sound, so it cannot
        // start after the stop.
        StopAllCoroutines();
        SoundManager.Stop(giftType.ToString(), "PostofficeToysSelectDictionary", 0.0f);
    }

    private void PlaySelectionSound()
    {
        if (giftType != GiftType.Basketball)
        {
            SoundManager.Play(giftType.ToString(), "PostofficeToysSelectDictionary", -1f, false, 0f, 1f);
        }
        else
        {
            // The basketball selection sound starts 0.5 s late, through DelayPlaySelectionSound.
            StartCoroutine(DelayPlaySelectionSound());
        }
    }

    IEnumerator DelayPlaySelectionSound()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.Play(giftType.ToString(), "PostofficeToysSelectDictionary", -1f, false, 0f, 1f);
    }
}
