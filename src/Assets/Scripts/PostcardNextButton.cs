/*
 * Next button reached through a static instance. A touch on its input detector calls GotoNextScene
 * if a listener is assigned. ActivateCamera and DeactivateCamera switch the camera cached in
 * Start.
 */
using UnityEngine;

public class PostcardNextButton : MonoBehaviour {

	Camera camera;
	UnityInputDetectorBehaviour inputDetector;

	public delegate void NotifyNextButtonTouch();
	public NotifyNextButtonTouch GotoNextScene;
	
	public static PostcardNextButton postcardNextButton
	{
		get;
		set;
	}
	
	void Awake()
	{
		// A duplicate removes only its own component; OnDestroy clears the static only for the
		// registered instance.
		if (postcardNextButton == null)
		{
			postcardNextButton = this;
		}
		else
		{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if (postcardNextButton == this)
		{
			postcardNextButton = null;
		}
	}
	
	// Use this for initialization
	void Start () {
		camera = GetComponent<Camera>();
		inputDetector = GetComponent<UnityInputDetectorBehaviour>();
		inputDetector.OnTouch += new UnityInputDetectorBehaviour.TouchHandler(OnButtonPressed);
	}

	void OnButtonPressed(UnityInputDetectorTouch touch)
	{
		// Ir a la escena de la parcela
		if(GotoNextScene != null)
			GotoNextScene();
	}

	public void ActivateCamera()
	{
		camera.enabled = true;
	}
	
	public void DeactivateCamera()
	{
		camera.enabled = false;
	}
}
