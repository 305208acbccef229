/*
 * Runs the post office hub scene. Each StartScene shows the intro and map buttons, schedules a
 * repeating hint on the game activators, and then either plays the panda's entrance or goes
 * straight to idle. The entrance opens the door, walks the panda in and has both characters wave.
 * pandaEntered makes the entrance play only on the first StartScene. Touching an activator stores
 * its minigame type in MinigamesManager, locks every activator, stops the hints and moves to the
 * stamp scene. Touching the deliverable on the scale, when one is there, loads the intro level
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class PostofficeScene : IPostmanScene {
	
	public Camera sceneCamera;
	
	public Panda panda;
	public LeanTweenPath pandaEnterPath;
	
	[SerializeField]
	private GameActivator[] gameActivators;
	
	public Toto toto;
	public Door door;
	public LeanTweenPath totoBackPath;
	
	bool pandaEntered =false;
	
	public DeliverableReadyInPostoffice deliverableReady;
	
	public Renderer[] renderersToHide;
	
	/// <summary>
	/// Hint choices drawn by GetAny in PlayGameActivatorHintRandomly; each value is an index into
	/// gameActivators.
	/// </summary>
	RandomList<int> randomPool;
	
	/// <summary>
	/// Fills the pool with six 0s and six 1s, so the 12 entries split evenly between activator 0
	/// and activator 1.
	/// </summary>
	public PostofficeScene() {
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(1);
		
		list.Add(0);
		list.Add(1);
		
		list.Add(0);
		list.Add(1);
		
		list.Add(0);
		list.Add(1);
		
		list.Add(0);
		list.Add(1);
		
		list.Add(0);
		list.Add(1);
		
		randomPool = new RandomList<int>(list);
	}
	
	void Start(){
		foreach (GameActivator gameActivator in gameActivators) {
			gameActivator.OnGameActivatorTouch += OnGameActivatorTouchHandler;
		}
	}
	
	public override void InitializeScene(){
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.BackPOMainScene, true);
		HideRenderers();
	}
	
	void HideRenderers(){
		foreach (Renderer renderer in renderersToHide) {
			renderer.enabled = false;
		}
	}
	
	public override void StartScene (){
		InGameUIPostoffice.inGameUIPostoffice.ShowButton(UIButtonType.ToIntro);
		
		InGameUIPostoffice.inGameUIPostoffice.ListenToBackButton(UIButtonType.ToIntro);
		
		InGameUIPostoffice.inGameUIPostoffice.ShowButton(UIButtonType.ToMap);
		
		// The first hint comes after 10 seconds; PlayGameActivatorHint then reschedules itself
		// every 8 seconds until StopPlayingGameActivatorHint cancels it.
		Invoke("PlayGameActivatorHint",10f);
		
		// On the first visit the activator colliders stay off until StartIdleState, so a minigame
		// cannot start during the entrance.
		if(!pandaEntered){
			DeactivateGameActivatorCollider();
			StartPandaEnter();
		}else{
			panda.ActivateClickable();
			toto.ActivateClickable();
			
			toto.ResetToto();
			toto.LookAtTarget(Camera.main.transform, 12f,6f);
			toto.StartPlayingRandomIdle();
			ActivateGameActivatorCollider();
		}
		
		SetDeliverableReadyOnScale();
	}
	
	void StartPandaEnter(){
		toto.DeactivateClickable();
		toto.LookAtTarget(Camera.main.transform, 12f,6f);
		// Set before the animation runs, so every later StartScene takes the idle branch.
		pandaEntered = true;
		door.OpenDoor();
		panda.FollowPath(pandaEnterPath, 1.3f, Panda.WalkingAnimations.Walk);
		Invoke("PandaEnter", 1f);
	}
	
	void SetTotoToInitialPosition(){
		toto.OnPathEnded += HandleOnTotoPathEnded;
		toto.FollowPath(totoBackPath, 0.5f);
	}
	
	void ActivateGameActivatorCollider(){
		foreach (GameActivator ga in gameActivators) {
			ga.ActivateCollider();
		}
	}
	
	void DeactivateGameActivatorCollider(){
		foreach (GameActivator ga in gameActivators) {
			ga.DeactivateCollider();
		}
	}
	
	void SetDeliverableReadyOnScale(){
		if(MinigamesManager.minigamesManager.isDeliverableOnScale){
			deliverableReady.collider.enabled = true;
			// Removing before adding keeps exactly one subscription, even though StartScene runs
			// on every visit.
			deliverableReady.OnDeliverableClicked -= HandleOnDeliverableClicked;
			deliverableReady.OnDeliverableClicked += HandleOnDeliverableClicked;
		}else{
			deliverableReady.collider.enabled = false;
		}
	}
	
	void HandleOnDeliverableClicked ()
	{
		// Checked again at click time; the handler then removes itself so a second click cannot
		// load the level twice.
		if(MinigamesManager.minigamesManager.isDeliverableOnScale){
			deliverableReady.OnDeliverableClicked -= HandleOnDeliverableClicked;
			InGameUIPostoffice.inGameUIPostoffice.DeactivateButton(UIButtonType.ToIntro);
			InGameUIPostoffice.inGameUIPostoffice.DeactivateButton(UIButtonType.ToMap);
			PostmanLoader.LoadLevel(PostmanLoader.LevelType.Intro);
		}
	}
	
	void HandleOnTotoPathEnded ()
	{
		toto.OnPathEnded -= HandleOnTotoPathEnded;
		StartIdleState();
	}
	
	void PandaEnter(){
		toto.LookAtTarget(panda.pandaHead, 12f,6f);
		// Subscribed one second into the walk; OnPandaEntered, then TotoWave 0.5 s later, then
		// StartIdleState 1 s after that, make up the rest of the entrance.
		panda.OnPathEnded += OnPandaEntered;
	}
	
	void OnPandaEntered(){
		panda.OnPathEnded -=	OnPandaEntered;
		door.CloseDoor();
		panda.StartLookAtTarget(toto.transform);
		panda.Wave(false, true);
		Invoke("TotoWave", 0.5f);
	}
	
	void TotoWave(){
		toto.Wave();
		Invoke("StartIdleState",1f);
	}
	
	/// <summary>
	/// Shared end state of the entrance and of Toto's return path: activators and characters become
	/// clickable and idle.
	/// </summary>
	void StartIdleState(){
		ActivateGameActivatorCollider();
		toto.ActivateClickable();
		toto.ActivateClickable();
		toto.LookAtTarget(Camera.main.transform, 12f,6f);
		toto.StartPlayingRandomIdle();
		panda.StopLookAtTarget(3f);
		panda.StartLookAtTarget(sceneCamera.transform);
		panda.ActivateClickable();
		panda.StartPlayIdle();
	}
	
	void OnGameActivatorTouchHandler(GameActivator aGameActivator){
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.ToIntro, true);
		InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.ToMap, true);
		MinigamesManager.minigamesManager.minigameSelected = aGameActivator.minigameType;
		
		foreach (GameActivator ga in gameActivators) {
			ga.DeactivateCollider();
		}
		
		StopPlayingGameActivatorHint();
		panda.DeactivateClickable();
		
		panda.StopPlayIdle();
		
		deliverableReady.collider.enabled = false;
		
		// The minigame type stored above is what SceneStamp later reads to choose the parcel or
		// postcard scene.
		SceneStepManager.sceneStepManager.GoToScene(SceneType.SceneStamp, TransitionType.Gradually, 1f);
	}
	
	void StopPlayingGameActivatorHint(){
		CancelInvoke("PlayGameActivatorHint");
		CancelInvoke("PlayGameActivatorHintRandomly");
	}
	
	void PlayGameActivatorHint(){
		// Uses indexes 0 and 1 directly, so gameActivators must hold at least two entries.
		gameActivators[0].PlayHint();
		gameActivators[1].PlayHint();
		Invoke("PlayGameActivatorHint",8f);
	}
	
	void PlayGameActivatorHintRandomly(){
		int _random = randomPool.GetAny();
		if(_random == 0){
			gameActivators[0].PlayHint();
		}else{
			gameActivators[1].PlayHint();
		}
		// Reschedules itself every 4 seconds until StopPlayingGameActivatorHint cancels it.
		Invoke("PlayGameActivatorHintRandomly",4f);
	}
	
	public override SceneType GetSceneType(){
		return SceneType.PostofficeScene;
	}
	
	public override Camera GetCamera(){
		return sceneCamera;
	}
}
