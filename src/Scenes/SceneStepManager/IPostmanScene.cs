using UnityEngine;

/// <summary>
/// Base for scenes. Each instance registers itself with SceneStepManager in Awake and unregisters
/// when destroyed, so subclasses overriding Awake must call base.Awake.
/// </summary>
public abstract class IPostmanScene : MonoBehaviour {
	
	abstract public void InitializeScene();    // Called every time that the scene is initialized
	abstract public void StartScene();         // Called when the scene is starting
	abstract public SceneType GetSceneType();  // The scene type
	abstract public Camera GetCamera();        // Scene's camera
	
	// Register
	protected virtual void Awake() {
		SceneStepManager.RegisterScene(this);
	}
	
	public virtual void ResetScene() {
	}
	
	// Unregister
	private void OnDestroy() {
		SceneStepManager.UnregisterScene(this);
	}
}
