/*
 * A draggable stamp that reports what happens while it is dragged. Start hooks the Drag
 * component's start and end events and stores the starting pose. During a drag, two coroutines
 * raycast from the pointer each frame. One fires OnStampOnMouth after the pointer stays over a
 * TotoMouth for triggerOnMouthTime; the other fires OnStampOnDeliverable on each frame the pointer
 * is over a BoxToStamp. GenerateStamp creates the child Stamp and Reset removes it, and the
 * colliders are switched together to allow or block dragging.
 */
using UnityEngine;
using System.Collections;

public class StampToStick : MonoBehaviour
{
	public delegate void		StampToStickDelegate (StampToStick stampToStick);
	public event StampToStickDelegate 	OnStampOnMouth;
	public event StampToStickDelegate 	OnStampOnDeliverable;
	public event StampToStickDelegate 	OnStampStartDrag;
	public event StampToStickDelegate 	OnStampStopDrag;
	
	public Stamp 			stampPrefab;
	public Animation		stampParent;

	public TotoMouth		totoMouth;
	public BoxToStamp		boxToStamp;
	
	Drag 					dragComponent;
	
	Vector3					initialPosition;
	Quaternion				initialRotation;
	
	public Stamp 	stamp { get; private set; }

	public float 	triggerOnMouthTime 	= 0.5f;
	
	void Start ()
	{
		dragComponent = GetComponent<Drag>();
		
		dragComponent.OnDragStart 	+= HandleOnDragStart;
		dragComponent.OnDragEnd 	+= HandleOnDragEnd;

        // Dragging stays off until a scene calls ActivateDraggableStamp.
        DeactivateDraggableStamp();

        // The pose at Start is where BackToOriginalPosition and Reset send the stamp.
        RecordOriginalPosition();
    }
    
    public void GenerateStamp (AnimalType animalType)
	{
		// Any previous stamp is destroyed first, so only one child stamp exists.
		if(stamp != null)
		{
			Destroy(stamp.gameObject);
			stamp = null;
		}
		
		stamp = (Stamp) Instantiate(stampPrefab);
		stamp.transform.AddParent(stampParent.transform);
		
		stamp.SetAnimalType(animalType);
		stamp.DisplayStamp();
	}
	
	public void Reset ()
	{
		if(stamp != null)
		{
			LeanTween.cancel(stamp.gameObject);
			
			Destroy(stamp.gameObject);
			stamp = null;
		}
		
		DeactivateDraggableStamp();
		
		transform.position 	= initialPosition;
		transform.rotation 	= initialRotation;
	}

    public void StartHint ()
    {
		ShakeStamp();
    }

    public void StopHint ()
    {
        CancelInvoke();
    }

    public void BackToOriginalPosition ()
    {
        LeanTween.move(gameObject, initialPosition, 0.5f);
        LeanTween.rotate(gameObject, initialRotation.eulerAngles, 0.5f);
    }

    public void ShrinkStamp()
    {
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.easeType        = LeanTweenType.easeInBounce;

        LeanTween.scale(stamp.gameObject, Vector3.zero, 0.5f, tweenParams.ToHash());
    }

    void ShakeStamp ()
    {
		stampParent.Play();
		// Reschedules itself every 3 s until StopHint's CancelInvoke ends the loop.
		Invoke("ShakeStamp", 3f);
    }
    
    public void ActivateDraggableStamp ()
    {
		totoMouth.collider.enabled 		= true;
		boxToStamp.collider.enabled 	= true;
		collider.enabled 				= true;
		
		// Toggles only the first collider in the Drag component's list.
		dragComponent.colliders[0].enabled = true;
	}
    
    public void DeactivateDraggableStamp ()
    {
		totoMouth.collider.enabled 		= false;
		boxToStamp.collider.enabled 	= false;
		collider.enabled 				= false;
		
		dragComponent.colliders[0].enabled = false;
		
		// Also stops the raycast coroutines if a drag is under way.
		StopAllCoroutines();
	}
	
	void HandleOnDragStart (Drag drag)
	{
		// Cancels any return tween from BackToOriginalPosition so it does not move the stamp
		// during the drag.
		LeanTween.cancel(gameObject);
		
		if(OnStampStartDrag != null)
			OnStampStartDrag(this);
		
		StartCoroutine(CheckOnTotoMouthCoroutine());
		StartCoroutine(CheckOnBoxCoroutine());
	}
	
	void HandleOnDragEnd (Drag drag)
	{
		if(OnStampStopDrag != null)
			OnStampStopDrag(this);
		
		StopAllCoroutines();
	}
	
	IEnumerator CheckOnTotoMouthCoroutine ()
	{
		float elapsedTime = 0f;
		
		// Hovering must be continuous, because leaving the mouth resets the timer. Example: with
		// triggerOnMouthTime 0.5 and frames of about 0.0167 s, about 30 frames in a row over the
		// mouth fire the event.
		while(elapsedTime < triggerOnMouthTime)
		{
			if(IsOnTotoMouth())
			{
				elapsedTime += Time.deltaTime;
			}
			else
			{
				elapsedTime = 0f;
			}
				
			yield return null;
		}
		
		// Reached once per drag, because the coroutine ends right after.
		if(OnStampOnMouth != null)
			OnStampOnMouth(this);
	}
	
	IEnumerator CheckOnBoxCoroutine ()
	{
		while(true)
		{
			if(IsOnBox())
			{
				if(OnStampOnDeliverable != null)
					OnStampOnDeliverable(this);
			}
			
			yield return null;
		}
	}
	
	bool IsOnTotoMouth ()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		// Only the nearest hit within 10 units counts, so any collider in front of the mouth
		// blocks it.
		if(Physics.Raycast(ray, out hit, 10f))
		{
			if(hit.transform.GetComponent<TotoMouth>() != null)
			{
				return true;
			}
		}
		
		return false;
	}
	
	bool IsOnBox ()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast(ray, out hit, 10f))
		{
			if(hit.transform.GetComponent<BoxToStamp>() != null)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void RecordOriginalPosition ()
	{
		initialPosition 	= transform.position;
		initialRotation 	= transform.rotation;
	}
	
	void Update ()
	{
	}
}
