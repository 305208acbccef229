/*
 * Lists an animal scene's animals and state machines and registers itself with AnimalMapScenes on
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalMapScene : MonoBehaviour {

	public List<PostmanAnimal> postmanAnimalList;
	public List<AnimalStateMachine> animalStateMachineList;
	public AnimalType animalType;

	void Start() {
		AnimalMapScenes.RegisterNewLoadedAnimalScene(this);
	}

}
