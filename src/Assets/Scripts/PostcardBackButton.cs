/*
 * Back button reached through a static instance. A touch on its input detector sends the game one
 * step back according to the current scene type, raising the matching notification first for the
 * two postcard scenes.
 */
using UnityEngine;

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class PostcardBackButton : MonoBehaviour {

	Camera camera;
	UnityInputDetectorBehaviour inputDetector;

	public delegate void NotifyBackButtonTouch();
	public NotifyBackButtonTouch OnGoToPostcardScene;
	public NotifyBackButtonTouch OnGoToStampScene;

	public static PostcardBackButton postcardBackButton
	{
		get;
		set;
	}
	
	void Awake()
	{
		if (postcardBackButton == null)
		{
			postcardBackButton = this;
		}
		else
		{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if (postcardBackButton == this)
		{
			postcardBackButton = null;
		}
	}

	// Use this for initialization
	void Start () {
		camera = GetComponent<Camera>();
		inputDetector = GetComponent<UnityInputDetectorBehaviour>();
		// ActivateCamera and DeactivateCamera use the camera cached here, so Start must have run
		// before they are called.
		inputDetector.OnTouch += new UnityInputDetectorBehaviour.TouchHandler(GoToPreviousScene);
	}

	void GoToPreviousScene(UnityInputDetectorTouch touch)
	{
		SceneType type = SceneStepManager.sceneStepManager.currentScene.GetSceneType();
		// PostcardScene goes back to SceneStamp, DrawPostcardScene to PostcardScene, and any other
		// scene to PostofficeScene.
		switch(type)
		{
		case SceneType.PostcardScene:
			GoToStampScene();
			SceneStepManager.sceneStepManager.GoToScene(SceneType.SceneStamp, TransitionType.Gradually, 1.0f);
			break;
		case  SceneType.DrawPostcardScene:
			GoToPostcardScene();
			SceneStepManager.sceneStepManager.GoToScene(SceneType.PostcardScene, TransitionType.Gradually, 1.0f); 
			break;
		default:
			SceneStepManager.sceneStepManager.GoToScene(SceneType.PostofficeScene, TransitionType.Gradually, 1.0f);
			break;
		}
	}
	
	void GoToStampScene()
	{
		// These are public delegate fields, not events, so a subscriber can also replace them
		// outright; null means no listener.
		if(OnGoToStampScene != null)
			OnGoToStampScene();
	}

	void GoToPostcardScene()
	{
		if(OnGoToPostcardScene != null)
			OnGoToPostcardScene();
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
