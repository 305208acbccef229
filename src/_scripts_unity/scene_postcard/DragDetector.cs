/*
 * Relays touch drags on this object to the shelf as SendMessage calls. The shelf's TriggerDetector
 * event turns listening on or off. While listening, a touch on this object's detector sends
 * OnDragStart and a release anywhere sends OnDragEnd. Every frame in between sends OnDragging.
 */
using UnityEngine;

public class DragDetector : MonoBehaviour {

    public PostcardShelf shelf;

    private UnityInputDetectorBehaviour touchDetector;

    private bool isDragging;

	// Use this for initialization
	void Start () {
        shelf.TriggerDetector += TriggerDetector;

        touchDetector = GetComponent<UnityInputDetectorBehaviour>();
	}

    void OnDestroy()
    {
        // Removes the handler from the static release event, which would otherwise keep a delegate
        // to this destroyed object.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnDragEnd;
    }
	
	// Update is called once per frame
	void Update () {
        // Runs once per frame while a drag lasts, so the shelf gets one OnDragging message per
        // frame.
        if (isDragging)
            shelf.gameObject.SendMessage("OnDragging");
	}

    public void TriggerDetector(bool trigger)
    {
        if (trigger)
        {
            touchDetector.OnTouch += OnDragStart;
            UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnDragEnd;
        }
        else
        {
            touchDetector.OnTouch -= OnDragStart;
            UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnDragEnd;
        }
    }

    public void OnDragStart(UnityInputDetectorTouch t)
    {
        shelf.gameObject.SendMessage("OnDragStart");
        isDragging = true;
    }

    private void OnDragEnd(UnityInputDetectorTouch t)
    {
        shelf.gameObject.SendMessage("OnDragEnd");
        isDragging = false;
    }
}
