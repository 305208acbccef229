using UnityEngine;

public class DeliverableReadyInPostoffice : MonoBehaviour {
	public delegate void DeliverableReadyEventHandler();
	
	public event DeliverableReadyEventHandler OnDeliverableClicked;

	// Use this for initialization
	void Start () {
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += HandleOnTouch;
	}
	
	/// <summary>
	/// Only raised when there is a subscriber. PostofficeScene subscribes only while a deliverable
	/// is on the scale.
	/// </summary>
	void HandleOnTouch (UnityInputDetectorTouch touch)
	{
		if(OnDeliverableClicked != null){
			OnDeliverableClicked();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
