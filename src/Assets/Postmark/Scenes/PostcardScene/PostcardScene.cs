/*
 * Runs the postcard-choice step. InitializeScene connects handlers to the shared
 * PostcardHolderManager, the UI and the fade screen; StartScene enables the holders and the shelf.
 * Picking a holder copies the chosen animal onto its postcard, stores the postcard type in
 * MinigamesManager and, one second later, fades to black. When the fade ends the scene resets and
 * moves to the drawing scene. InitializeScene must run before StartScene, because only it fills
 * postcardHolderManager and shelf.
 */
using UnityEngine;

public class PostcardScene : IPostmanScene {
	
	public Camera sceneCamera;
	
	PostcardHolderManager postcardHolderManager;
	public FadeScreen fadeScreen;
	PostcardShelf shelf;
	
    public MipmapHelper mipmapHelper;

	public PostcardScene(){

	}
	
	public override void InitializeScene(){
		postcardHolderManager = PostcardHolderManager.postcardHolderManager;
		postcardHolderManager.OnPostcardHolderSelected += OnPostcardHolderSelected;
		postcardHolderManager.DesactivatePostcardsHolderCollider();
		
		InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched += OnUITouched;
		shelf = GetComponentInChildren<PostcardShelf>();
		
		fadeScreen.OnFadeInDone += OnBlackScreenFadeIn;
	}
	
	public override void StartScene(){
		postcardHolderManager.ActivatePostcardsHolderCollider();
		shelf.TriggerTouch(true);
	}
	
	void OnPostcardHolderSelected(PostcardHolder postcardHolder){
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.BackPOMainScene, true);
		Postcard postcard = postcardHolder.postcard;
		PreparePostcard(ref postcard);
		// The one-second delay lets the selection show before the fade starts; ResetScene's
		// CancelInvoke drops it if the scene is left first.
		Invoke("GoToNextScene", 1f);
	}
	
	void GoToNextScene(){
		fadeScreen.FadeIn(1f);
		postcardHolderManager.DesactivatePostcardsHolderCollider();
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.BackPOMainScene, true);
	}
	
	void PreparePostcard(ref Postcard postcard){
		postcard.addressee = MinigamesManager.minigamesManager.animalSelected;
		MinigamesManager.minigamesManager.postcardType = postcard.postcardType;
	}
	
	void OnUITouched(ButtonBase button){
		// Any UI button locks the holders and hides the back and next buttons, so a postcard
		// cannot be picked while leaving.
		postcardHolderManager.DesactivatePostcardsHolderCollider();
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.BackPOMainScene, true);
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.Next, true);
	}
	
	public override SceneType GetSceneType(){
		return SceneType.PostcardScene;
	}
	
	public override Camera GetCamera(){
		return sceneCamera;
	}
	
	void OnBlackScreenFadeIn(){
		fadeScreen.OnFadeInDone -= OnBlackScreenFadeIn;
		ResetScene();
		
		shelf.TriggerTouch(false);
		mipmapHelper.SwitchToLowResTexture();
		SceneStepManager.sceneStepManager.GoToScene(SceneType.DrawPostcardScene, TransitionType.None, 1f);
	}
	
	public override void ResetScene(){
		base.ResetScene();
		CancelInvoke();
		mipmapHelper.SwitchToLowResTexture();
		postcardHolderManager.DesactivatePostcardsHolderCollider();
		fadeScreen.OnFadeInDone -= OnBlackScreenFadeIn;
		// Removes the handlers InitializeScene added, so each initialise and reset pair leaves no
		// duplicate subscriptions.
		InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched -= OnUITouched;
		postcardHolderManager.OnPostcardHolderSelected -= OnPostcardHolderSelected;
		postcardHolderManager.Reset();
	}
}
