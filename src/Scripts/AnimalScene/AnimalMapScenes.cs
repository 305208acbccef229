/*
 * Registry of the AnimalMapSceneLoader components under this object, gathered once in Awake along
 * with the list of their animal types. Static lookups route by type to the first loader with that
 * type. GetAnimalMapSceneLoader returns null when none matches. A second instance destroys only
 * this component, not its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalMapScenes : MonoBehaviour {

	public static AnimalMapScenes animalMapScenes { get; private set; }
	AnimalMapSceneLoader[] animalMapSceneLoaderList;
	public static List<AnimalType> animalsOnMapTypeList { get; set; }

	void Awake () {
		if(animalMapScenes == null) {
			animalMapScenes = this;
			InitializeAttributs();
		} else 
			Destroy(this);
	}

	void OnDestroy() {
		if(animalMapScenes == this) {
			animalMapScenes = null;
			// The static type list is tied to this instance, so it is cleared with it.
			animalsOnMapTypeList = null;
		}
	}

	void InitializeAttributs() {
		animalMapSceneLoaderList = GetComponentsInChildren<AnimalMapSceneLoader>();
		InitializeListOfAnimalOnMap();
	}

	void InitializeListOfAnimalOnMap() {
		animalsOnMapTypeList = new List<AnimalType>();
		foreach(AnimalMapSceneLoader animalMapScene in animalMapSceneLoaderList) {
			animalsOnMapTypeList.Add(animalMapScene.animalType);
		}
	}

	public static PostmanAnimal GetAnimalFromType(AnimalType anAnimalType) {
		AnimalMapSceneLoader animalMapSceneLoader = GetAnimalMapSceneLoader(anAnimalType);
		return animalMapSceneLoader.GetAnimalFromType(anAnimalType);
	}

	public static Transform GetGuideTargetPositionFromType(AnimalType anAnimalType) {
		AnimalMapSceneLoader animalMapSceneLoader = GetAnimalMapSceneLoader(anAnimalType);
		return animalMapSceneLoader.guidePosition;
	}

	public static void RegisterNewLoadedAnimalScene(AnimalMapScene animalMapScene) {
		AnimalMapSceneLoader animalMapSceneLoader = GetAnimalMapSceneLoader(animalMapScene.animalType);
		animalMapSceneLoader.RegisterLoadedScene(animalMapScene);
	}

	public static AnimalMapSceneLoader GetAnimalMapSceneLoader(AnimalType animalType) {
		AnimalMapSceneLoader animalMapSceneLoader = null;
		// Needs the registry instance to exist, since it reads its loader array.
		foreach(AnimalMapSceneLoader aAnimalMapSceneLoader in animalMapScenes.animalMapSceneLoaderList) {
			if(aAnimalMapSceneLoader.animalType == animalType) {
				animalMapSceneLoader = aAnimalMapSceneLoader;
				break;
			}
		}
		return animalMapSceneLoader;
	}

}
