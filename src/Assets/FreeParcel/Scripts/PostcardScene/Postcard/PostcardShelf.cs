using UnityEngine;

/// <summary>
/// Exposes TriggerTouch so other code can raise TriggerDetector without holding the event itself.
/// </summary>
public class PostcardShelf : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Passes the flag to every TriggerDetector subscriber. PostcardScene sends true on StartScene
	/// and false when the fade-out finishes.
	/// </summary>
	public void TriggerTouch(bool trigger){
		TriggerDetector.Invoke(trigger);
	}

	public event TriggerDragEvent TriggerDetector;
	public delegate void TriggerDragEvent(bool trigger);
}
