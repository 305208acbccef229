using System;
using UnityEngine;

namespace Host.Scenes
{
	/// The map level ("map"): the panda (ZenleTixPostman: its position and head point, tag Player), the Main Camera,
	/// and AnimalMapScenes with one AnimalMapSceneLoader per animal, each where its animal's scene
	/// ("<animal>inmapscene") is loaded when the panda comes within its range (a loader stands every 100 m along
	/// z = 100, so one animal is near at a time; its guide position 6 m in front of it).
	public static class MapScene
	{
		public static void Build()
		{
			SceneKit.MainCamera(new Vector3(0f, 20f, -20f), Vector3.zero);
			Panda();
			AnimalLoaders();
			MapSurroundings.Build();
		}

		static GameObject Panda()
		{
			GameObject panda = SceneKit.Object("Panda");
			panda.tag = "Player";
			Transform position = SceneKit.Object("PandaPosition", panda.transform).transform;
			Transform head = SceneKit.Object("PandaHeadPoint", panda.transform, new Vector3(0f, 1.6f, 0f)).transform;
			SceneKit.Add<ZenleTixPostman>(panda, "_pandaPosition", position, "_pandaHeadPoint", head);
			return panda;
		}

		/// Where the loader of an animal stands on the map.
		public static Vector3 AnimalPlace(AnimalType animalType)
		{
			return new Vector3(100f * (int)animalType, 0f, 100f);
		}

		static void AnimalLoaders()
		{
			GameObject animals = SceneKit.Object("AnimalMapScenes");
			foreach (AnimalType animalType in Enum.GetValues(typeof(AnimalType)))
			{
				GameObject loader = SceneKit.Object(animalType + "Loader", animals.transform, AnimalPlace(animalType));
				Transform guide = SceneKit.Object(animalType + "GuidePosition", loader.transform, new Vector3(0f, 0f, -6f)).transform;
				SceneKit.Add<AnimalMapSceneLoader>(loader, "animalType", animalType, "guidePosition", guide);
			}
			SceneKit.Add<AnimalMapScenes>(animals);
		}
	}
}
