using System;
using UnityEngine;

namespace Host.Scenes
{
	/// The map level ("map"): the panda on its scooter (MapPanda) at the post office, facing +z; the grass ground
	/// (layer "GroundType") with a pond (water) at x 40..50, z 5..25; a rock (x 0, z 15), a tree (x -20, z 15), a berry
	/// bush (x -10, z 12) and a ramp (x 20, rising from z 10 to z 15, its top zone at the high end) on the lanes ahead;
	/// the post office behind the panda (its entrance zone z -13..-7, the area's exit line at z 6); the Main Camera
	/// on the PandaFollower (CameraInMap, SmartCamera), its CameraModeSwitcher and FreeNavigator; the HUD (InGameUIMap:
	/// ToPostOffice, one head per animal, the squirrel icon) with its camera; the sounds, the Bag, the start points; and
	/// AnimalMapScenes with one AnimalMapSceneLoader per animal, each where its animal's scene ("<animal>inmapscene") is
	/// loaded when the panda comes within its range (a loader stands every 100 m along z = 100, so one animal is near at
	/// a time; its guide position 6 m in front of it).
	public static class MapScene
	{
		public const int GroundLayer = 8, ObstacleLayer = 9, UILayer = 5, ZoneLayer = 2;

		static readonly string[] Sounds =
		{
			"riding_stone", "riding_grass", "riding_dirt", "riding_sand", "riding_wood", "riding_water", "bike_brake1", "bike_brake2",
			"enterWater", "ringing", "hit_stone", "hit_wood", "hit_metal", "hit_tree", "jump", "pandaTrick01", "pandaTrick02",
			"landing", "riding_in_bush", "riding_in_field", "birds", "giftStar"
		};

		public static void Build()
		{
			PostmanLoader.levelTypeLoading = PostmanLoader.LevelType.MapLevel; // opened on its own: as LoadLevel(MapLevel) sets it
			LayerMask.Define("GroundType", GroundLayer);
			LayerMask.Define("Obstacle", ObstacleLayer);
			SceneKit.SoundSet("PandaOnBikeSounds", "PandaOnBikeSounds", true, 1f, Sounds);
			SceneKit.Add<GroundDirectionControl>(SceneKit.Object("GroundDirectionControl"), "bitmask", (LayerMask)(1 << GroundLayer));
			SceneKit.Object("Bag").AddComponent<Bag>();
			StartPoints();
			GameObject panda = MapPanda.Build(new Vector3(0f, 0.5f, 0f), 1 << GroundLayer, 1 << ObstacleLayer);
			Camera(panda);
			Hud();
			World();
			AnimalLoaders();
			MapSurroundings.Build();
			MapGuide.Build();
			LeaveScenes.Map(panda);
		}

		static void StartPoints()
		{
			GameObject go = SceneKit.Object("MapStartPoints");
			SceneKit.Add<MapStartPoints>(go, "backPostofficePoint", SceneKit.Object("BackPostofficePoint", go.transform, new Vector3(0f, 0.5f, -6f)).transform,
				"fromPostofficePoint", SceneKit.Object("FromPostofficePoint", go.transform, new Vector3(0f, 0.5f, -4f)).transform,
				"resetPoint", SceneKit.Object("ResetPoint", go.transform, new Vector3(0f, 0.5f, 0f)).transform);
		}

		/// The Main Camera rides on the PandaFollower, 35 m behind the panda and 25 m up, field of view 20; the
		/// CameraModeSwitcher (with the FreeNavigator) takes it off for free navigation or a fixed view and back.
		static void Camera(GameObject panda)
		{
			GameObject follower = SceneKit.Object("PandaFollower", null, panda.transform.position);
			Transform cameraPosition = SceneKit.Object("CameraPosition", follower.transform, new Vector3(0f, 25f, -35f)).transform;
			cameraPosition.LookAt(panda.transform.position);
			SceneKit.Add<PandaFollower>(follower, "objectToFollow", panda.transform, "cameraPosition", cameraPosition);
			Camera main = SceneKit.MainCamera(cameraPosition.position, panda.transform.position);
			main.transform.parent = follower.transform;
			main.fieldOfView = 20f;
			main.cullingMask = ~(1 << UILayer);
			main.gameObject.AddComponent<AudioListener>();
			CameraInMap inMap = SceneKit.Add<CameraInMap>(main.gameObject, "objectFollowingPanda", follower.GetComponent<PandaFollower>());
			main.gameObject.AddComponent<SmartCamera>();
			SceneKit.Set(panda.GetComponent<ZenleTixPostman>(), "cameraInMap", inMap);
			GameObject modes = SceneKit.Object("CameraModeSwitcher");
			modes.AddComponent<CameraModeSwitcher>();
			modes.AddComponent<FreeNavigator>();
		}

		/// The HUD: ToPostOffice at the top left, the animals' heads along the top (shown for who has mail), the squirrel.
		static void Hud()
		{
			Camera camera = SceneKit.Hud("InGameUIMap", UILayer);
			GameObject hud = camera.transform.parent.gameObject;
			SceneKit.HudButton<ButtonBase>(hud.transform, "ToPostOffice", UIButtonType.ToPostOffice, new Vector3(-4.6f, 3.3f, 0f));
			foreach (AnimalType animalType in Enum.GetValues(typeof(AnimalType)))
			{
				AnimalHeadButton head = SceneKit.HudButton<AnimalHeadButton>(hud.transform, animalType + "Head", UIButtonType.HeadButton,
					new Vector3(-3.3f + 0.8f * (int)animalType, 3.3f, 0f));
				head.animalType = animalType;
				head.gameObject.SetActive(false);
			}
			GameObject squirrel = SceneKit.Object("SquirrelIcon", hud.transform, new Vector3(4.6f, -3.3f, 0f));
			squirrel.layer = UILayer;
			squirrel.SetActive(false);
			SceneKit.Add<InGameUIMap>(hud, "uiCamera", camera, "squirrelIcon", squirrel);
		}

		static void World()
		{
			Ground("Ground", GroundTypeEnum.Grass, new Vector3(450f, -0.5f, 50f), new Vector3(1100f, 1f, 400f));
			Ground("Pond", GroundTypeEnum.Water, new Vector3(45f, -0.49f, 15f), new Vector3(10f, 1f, 20f));

			GameObject rock = Solid("Rock", new Vector3(0f, 0.75f, 15f), new Vector3(3f, 1.5f, 1f), ObstacleLayer);
			SceneKit.Add<ShakableObstacleInteraction>(rock, "obstacleType", ObstacleInteraction.ObstacleType.Stone);

			GameObject apple = SceneKit.Object("Apple");
			apple.AddComponent<Rigidbody>();
			SceneKit.Sphere(apple, 0.15f);
			Engine.RegisterResource("map/Apple", apple);
			GameObject tree = Solid("Tree", new Vector3(-20f, 1.5f, 15f), new Vector3(1f, 3f, 1f), ObstacleLayer);
			SceneKit.Add<TreeInteraction>(tree, "obstacleType", ObstacleInteraction.ObstacleType.Tree, "itemToDrop", apple);

			GameObject bush = SceneKit.Object("BerryBush", null, new Vector3(-10f, 0.8f, 12f));
			bush.layer = ZoneLayer;
			SceneKit.Sphere(bush, 1.5f, true);
			for (int i = 0; i < 3; i++)
			{
				GameObject berry = SceneKit.Object("Berry" + i, bush.transform, new Vector3(0.4f * i - 0.4f, 0.6f, 0f));
				berry.layer = ZoneLayer;
				berry.AddComponent<Rigidbody>();
				SceneKit.Sphere(berry, 0.08f);
			}
			bush.AddComponent<BerryBushInteraction>();
			SceneKit.Add<BerryBushActivator>(bush, "activationDistance", 40f);

			GameObject slope = Solid("RampSlope", new Vector3(20f, 0.55f, 12.44f), new Vector3(4f, 0.2f, 5f), GroundLayer);
			slope.transform.rotation = Quaternion.Euler(-15f, 0f, 0f);
			SceneKit.Add<Ground>(slope, "groundType", GroundTypeEnum.Wood);
			Zone<RampInteraction>("Ramp", new Vector3(20f, 1f, 11.5f), new Vector3(4f, 2f, 1.5f)).transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			Zone<RampTopInteraction>("RampTop", new Vector3(20f, 1.8f, 14.8f), new Vector3(4f, 1.5f, 1f));

			Solid("PostOffice", new Vector3(0f, 2f, -16f), new Vector3(6f, 4f, 4f), 0);
			Zone<PostOfficeSpotInteraction>("PostOfficeSpot", new Vector3(0f, 1f, -9f), new Vector3(16f, 2f, 10f));
			Zone<PostOfficeEnterInteraction>("PostOfficeEnter", new Vector3(0f, 1f, -10f), new Vector3(8f, 2f, 6f));
			Zone<PostOfficeAreaExitInteraction>("PostOfficeAreaExit", new Vector3(0f, 1f, 6f), new Vector3(60f, 2f, 1f));
		}

		static GameObject Ground(string name, GroundTypeEnum type, Vector3 position, Vector3 size)
		{
			GameObject go = Solid(name, position, size, GroundLayer);
			SceneKit.Add<Ground>(go, "groundType", type);
			return go;
		}

		static GameObject Solid(string name, Vector3 position, Vector3 size, int layer)
		{
			GameObject go = SceneKit.Object(name, null, position);
			go.layer = layer;
			SceneKit.Box(go, size);
			return go;
		}

		/// An interaction zone: a trigger box on the Ignore Raycast layer (touches and rays pass it).
		static T Zone<T>(string name, Vector3 position, Vector3 size) where T : IInteraction
		{
			GameObject go = Solid(name, position, size, ZoneLayer);
			go.GetComponent<BoxCollider>().isTrigger = true;
			return go.AddComponent<T>();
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
