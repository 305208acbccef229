/*
 * Base for the post office's minigame triggers. A touch raises OnGameActivatorTouch with this
 * activator, whose minigameType names the game to start. PlayHint does nothing here and is
 * overridden by subclasses.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class GameActivator : MonoBehaviour {
	public delegate void GameActivatorEventHandler(GameActivator gameActivator);
	
	public MinigameType minigameType;
	
	public event GameActivatorEventHandler OnGameActivatorTouch;
	
	protected void Start () {
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += ActivateGame;
	}
	
	public void ActivateCollider(){
		collider.enabled = true;
	}
	
	public void DeactivateCollider(){
		collider.enabled = false;
	}
	
	public virtual void PlayHint(){
		
	}
	
	private void ActivateGame(UnityInputDetectorTouch touch){
		if(OnGameActivatorTouch != null){
			OnGameActivatorTouch(this);
		}
	}
}
