using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton that holds every registered scene, moves the shared scene camera to a scene's camera,
/// then starts that scene.
/// </summary>
public class SceneStepManager : MonoBehaviour
{
	// The first scene to be loaded at the beginning of the game
	public IPostmanScene sceneToStartWith;
	
	// Singleton instance
	public static SceneStepManager sceneStepManager { get; private set; }
	
	// Scenes
	private static List<IPostmanScene> sceneList;
	
	// Current scene
	public IPostmanScene currentScene { get; private set; }

	private bool goingToScene = false;

	// The main camera, needed by all scenes as a place holder
	public Camera sceneCamera { get; set; }

	private void Awake()
	{
		if(sceneStepManager == null)
		{
			sceneStepManager = this;
		}
		else
		{
			// A duplicate manager destroys its whole GameObject, and the first instance stays.
			Destroy(this.gameObject);
		}
	}

	private void OnDestroy()
	{
		if(sceneStepManager == this)
		{
			sceneStepManager = null;
			// Clearing the static list means a later manager begins with no scenes, even ones
			// still alive.
			sceneList = null;
		}
	}
	
	private void Start()
	{
		// Only story loading moves to the start scene by itself.
		if(PostmanLoader.levelTypeLoading == LevelTypeLoading.Story)
		{
			StartCoroutine(GoToSceneToStartWith());
		}
	}
	
	/// \brief	Waits one frame so all sceens can register, then moves to the scene specified
	IEnumerator GoToSceneToStartWith()
	{
		yield return null;
		
		// Hides the ui button
		InGameUIPostoffice.inGameUIPostoffice.HideEveryButton(true);
		
		// Starts the postmanscene
		GoToScene(sceneToStartWith.GetSceneType(), TransitionType.None);
	}
	
	/// \brief	Register a new scene
	/// \param	postmanScene
	///			Postman scene object
	public static void RegisterScene(IPostmanScene postmanScene)
	{
		// If there's not a sceneList yet, create a new one
		if(sceneList == null)
		{
			sceneList = new List<IPostmanScene>();
		}
		
		// Add the postmanScene
		sceneList.Add(postmanScene);
	}
	
	/// \brief	Unregisters a IPostmanScene
	/// \param	postmanScene
	///			Postman scene
	public static void UnregisterScene(IPostmanScene postmanScene)
	{
		if(sceneList != null)
		{
			sceneList.Remove(postmanScene);
		}
	}
	
	/// \brief	Go to the scene specified
	/// \param	nextSceneType
	/// 		Next scene type to go
	/// \param	transition
	/// 		Transition type
	public void GoToScene(SceneType nextSceneType, TransitionType transition, float transitionTime = 1f)
	{
		// Requests made during a transition are ignored. goingToScene clears only on camera ready
		// or cancel.
		if(!goingToScene) 
		{
			// At least one scene must have registered, otherwise sceneList is null. An unknown
			// scene type does nothing.
			IPostmanScene nextScene = sceneList.Find(o => o.GetSceneType() == nextSceneType);
		
			if(nextScene != null)
			{
				goingToScene = true;
				// The scene is initialized before the camera moves; StartScene waits for
				// OnCameraReady.
				currentScene = nextScene;
				nextScene.InitializeScene();
				
				Camera nextCamera = nextScene.GetCamera();
				
				//Register to camera event
				CameraHelper.OnCameraReady += HandleOnCameraReady;
				
				//EnsurSceneCameraExist
				EnsureSceneCameraExist();
				
				//Move to next camera
				CameraHelper.MoveTo(sceneCamera, nextCamera, transition, transitionTime);
			}
		}
	}

	public void CancelGoToScene()
	{
		if(goingToScene)
		{
			// currentScene keeps the cancelled target, and its InitializeScene has already run.
			goingToScene = false;

			CameraHelper.StopCameraMove();

			// Unregister from camera event
			CameraHelper.OnCameraReady -= HandleOnCameraReady;
		}
	}

	/// \brief	If the camera is ready, starts scene, usually this is called after a camera transition
	private void HandleOnCameraReady()
	{
		goingToScene = false;
		currentScene.StartScene();
		// Unsubscribed so each transition starts its scene exactly once.
		CameraHelper.OnCameraReady -= HandleOnCameraReady;
	}

	/// \brief	If the main camera hasn't been specified previously,
	/// 		get the main camera automatically as the camera
	private void EnsureSceneCameraExist()
	{
		if(!sceneCamera) {
			// Automatically specify the main camera
			sceneCamera = Camera.main;
			if(sceneCamera) {
				Debug.LogWarning("Camera not specified for scene step manager, setting main camera by default");
			} else {
				// Error...
				Debug.LogError("No camera found for scene step manager");
			}
		}
	}
}
