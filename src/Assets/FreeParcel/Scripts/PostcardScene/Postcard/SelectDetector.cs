/*
 * Tells a tap on a postcard holder from a drag. A touch on this object records the pointer's world
 * position. While the press lasts and the holder is not selected, each frame measures how far the
 * pointer has moved; past clickDistance, the gesture goes once to dragDetector as a drag. A
 * release anywhere that never became a drag selects the postcard through the PostcardHolder on
 * this object.
 */
using UnityEngine;

public class SelectDetector : MonoBehaviour {

	public DragDetector dragDetector;
	
	bool isDragging = false;
	
	Vector3 firstTouchPoint;
	
	bool isRotationTriggered = false;
	
	/// <summary>
	/// World-space distance, measured 1 unit in front of the main camera, that the pointer may move
	/// before a press counts as a drag.
	/// </summary>
	float clickDistance = 0.01f;
	
	PostcardHolder postcardHolder;
	
	// Use this for initialization
	void Start () {
		postcardHolder = GetComponent<PostcardHolder>();
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += DragStart;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnDragEnd;
	}

	void OnDestroy(){
		// The release event is static, so removing the handler here stops it from calling into
		// this destroyed object.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnDragEnd;
	}
	
	// Update is called once per frame
	void Update () {
		if(isDragging && !postcardHolder.IsSelected()){
			Dragging();
		}
	}
	
	void DragStart(UnityInputDetectorTouch touch){
		isDragging = true;
		firstTouchPoint = GetMouseWorldPosition();
		isRotationTriggered = false;
	}
	
	void Dragging(){
		Vector3 currentMousePosition = GetMouseWorldPosition();
		float distance = Vector3.Distance(currentMousePosition , firstTouchPoint);
		if(distance > clickDistance && !isRotationTriggered){
			dragDetector.OnDragStart(null);
			isRotationTriggered = true;
		}
	}
	
	void OnDragEnd(UnityInputDetectorTouch touch){
		if(!isRotationTriggered && isDragging){
			postcardHolder.SelectPostcard();
		}
		isDragging = false;
	}
	
	Vector3 GetMouseWorldPosition(){
		Vector3 mousePos = new Vector3(Input.mousePosition.x , Input.mousePosition.y, 1f);
		return Camera.main.ScreenToWorldPoint(mousePos);
	}
}
