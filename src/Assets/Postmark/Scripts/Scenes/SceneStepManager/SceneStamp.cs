/*
 * Runs the stamp-choice step. InitializeScene subscribes to StampManager and switches the scene
 * and the stamps to high-resolution textures. StartScene sets up the back button, enables the
 * stamp colliders and shows the hidden renderers. Picking a stamp plays its pulse, then stores its
 * animal in MinigamesManager and moves to the parcel or postcard scene, following the minigame
 * chosen in the post office.
 */
using UnityEngine;

public class SceneStamp : IPostmanScene {

	public Camera sceneCamera;
	public StampManager stampManager;
	public Renderer[] renderersToShow;
	public Toto toto;
	
    public MipmapHelper mipmapHelper;
	
	public SceneStamp(){
	
	}
	
	public override void InitializeScene(){
		stampManager.OnStampSelected += OnStampSelected;
		stampManager.DesactivateStampsCollider();
        mipmapHelper.SwitchToHighResTexture();
        stampManager.SetStampsHighRes();
	}

	public override void ResetScene(){
		base.ResetScene();
        mipmapHelper.SwitchToLowResTexture();
        stampManager.SetStampsLowRes();
		stampManager.OnStampSelected -= OnStampSelected;
	}
	
	public override void StartScene(){
		InGameUIPostoffice.inGameUIPostoffice.ShowButton(UIButtonType.BackPOMainScene);
		InGameUIPostoffice.inGameUIPostoffice.ListenToBackButton(UIButtonType.BackPOMainScene);
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.ToIntro, true);
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.ToMap, true);
		
		stampManager.ActivateStampCollider();
		
		ShowRenderers();
		
		toto.ResetToto();
	}
	
	void ShowRenderers(){
		foreach (Renderer renderer in renderersToShow) {
			renderer.enabled = true;
		}
	}
	
	void OnStampSelected(StampOnBoard stamp){
		// Unsubscribing lets only one selection go ahead; InitializeScene adds the handler again
		// on the next visit.
		stampManager.OnStampSelected -= OnStampSelected;
		stamp.OnStampAnimationPlayed += HandleOnStampAnimationPlayed;
		stamp.PlaySelectedAnimation();
	}
	
	void HandleOnStampAnimationPlayed(StampOnBoard stamp){
		stamp.OnStampAnimationPlayed -= HandleOnStampAnimationPlayed;
		MinigamesManager.minigamesManager.animalSelected = stamp.animalTypeAddressee;
		GoToNextScene();
	}

	void GoToNextScene(){
		stampManager.SetStampsLowRes();
		
		// If the minigame is neither type, no transition starts and the stamps are left at low
		// resolution with their colliders off.
		if(MinigamesManager.minigamesManager.minigameSelected == MinigameType.ParcelMinigame){
			SceneStepManager.sceneStepManager.GoToScene(SceneType.ParcelSceneGift,TransitionType.Gradually, 1.3f);
		} else if(MinigamesManager.minigamesManager.minigameSelected == MinigameType.PostcardMinigame){
			SceneStepManager.sceneStepManager.GoToScene(SceneType.PostcardScene,TransitionType.Gradually, 1f);
		}
	}
	
	public override SceneType GetSceneType(){
		return SceneType.SceneStamp;
	}
	
	public override Camera GetCamera(){
		return sceneCamera;
	}
}
