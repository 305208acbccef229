/*
 * Shows or hides one animal's map scene. With keepInScene, the registered scene stays loaded.
 * Activation cancels a pending hide, re-enables and aligns it, and starts its state machines.
 * Deactivation interrupts the state machines and hides the scene after 0.5 s. Otherwise activation
 * loads the scene additively and the scene registers back through AnimalMapScenes. If the loader
 * was deactivated meanwhile, the new scene is destroyed at once. loading blocks a second load
 * request while one is pending.
 */
using UnityEngine;
using System.Collections;

public class AnimalMapSceneLoader : ActivableObject {

	public AnimalType animalType;
	public Transform guidePosition;
	public bool keepInScene;
	AnimalMapScene animalMapScene;
	bool loading = false;

	void Start() {
		StartCoroutine(InitializeActivableObjectAfterAnimalMapSceneIsRegistered());
	}

	IEnumerator InitializeActivableObjectAfterAnimalMapSceneIsRegistered() {
		// Defers ActivableObject's Start by one frame.
		yield return null;
		base.Start();
	}

	public override void ActivateObject() {
		if(keepInScene) {
			if(!activated) {
				base.ActivateObject();
				if(animalMapScene != null) {
					CancelDeactivateGameObject();
					animalMapScene.gameObject.SetActive(true);
					StartCoroutine(StartSceneCoroutine());
				}
			}
		} else {
			if(!activated && !loading) {
				base.ActivateObject();
				if(animalMapScene != null)
					animalMapScene.gameObject.SetActive(true);
				LoadAnimalMapScene();
			}
		}
	}

	public override void DeactivateObject() {
		if(keepInScene) {
			if(activated) {
				base.DeactivateObject();
				if(animalMapScene != null) {
					StopAnimalMapSceneStateMachine();
                    // The 0.5 s delay lets interrupted state machines run briefly before the scene
                    // object is disabled.
                    Invoke("DeactivateGameObject", 0.5f);
				}
			}
		} else {
			if(activated) {
				base.DeactivateObject();
				UnloadAnimalMapScene();
			}
		}
	}

    void DeactivateGameObject() {
        animalMapScene.gameObject.SetActive(false);
    }

    void CancelDeactivateGameObject() {
        // CancelInvoke with no name cancels every pending Invoke on this behaviour, which here is
        // only the delayed hide.
        CancelInvoke();
    }

	public void LoadAnimalMapScene() {
		loading = true;
		// Name built from the type, for example AnimalType.Sheep gives sheepinmapscene.
		string animalSceneName = animalType.ToString().ToLower() + "inmapscene";
		Application.LoadLevelAdditiveAsync(animalSceneName);
	}

	public void RegisterLoadedScene(AnimalMapScene aAnimalMapScene) {
		animalMapScene = aAnimalMapScene;
		// With keepInScene the reference is only stored; state machines start on the next
		// activation.
		if(!keepInScene) {
			if(activated)
				StartCoroutine(StartSceneCoroutine());
			else {
				// The loader was deactivated while loading, so the new scene is torn down straight
				// away.
				StopAllCoroutines();
				UnloadAnimalMapScene();
			}
			loading = false;
		}
	}

	IEnumerator StartSceneCoroutine() {
		// Aligns the scene to the loader, then waits a frame before starting each state machine at
		// a random state.
		animalMapScene.transform.position = transform.position;
		animalMapScene.transform.rotation = transform.rotation;
		yield return null;
		foreach(AnimalStateMachine stateMachine in animalMapScene.animalStateMachineList)
				stateMachine.StartAtRandomState();
	}

	void UnloadAnimalMapScene() {
		if(animalMapScene != null) {
			StopAnimalMapSceneStateMachine();
			Destroy(animalMapScene.gameObject);
			animalMapScene = null;
		}
	}

	void StopAnimalMapSceneStateMachine() {
		if(animalMapScene != null) {
			foreach(AnimalStateMachine stateMachine in animalMapScene.animalStateMachineList)
				stateMachine.InterruptStateMachine();
		}
	}
	
	/// <summary>
	/// Returns the first animal of that type, or null when no scene is registered or none matches.
	/// </summary>
	public PostmanAnimal GetAnimalFromType(AnimalType anAnimalType) {
		PostmanAnimal postmanAnimal = null;
		if(animalMapScene != null) {
			foreach(PostmanAnimal aPostmanAnimal in animalMapScene.postmanAnimalList) {
				if(aPostmanAnimal.animalType == anAnimalType) {
					postmanAnimal = aPostmanAnimal;
					break;
				}
			}
		}
		return postmanAnimal;
	}

}
