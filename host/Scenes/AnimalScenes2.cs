using UnityEngine;

namespace Host.Scenes
{
	/// The additive scenes of the pig and its yard ducks, the elephant, the monkey and the sheep ("<animal>inmapscene"),
	/// laid out where their loader stands on the map (as the scenes were made), each with its animal, states and their
	/// cycle, the animators' clip tables with the events the states wait for, props and sound dictionary.
	public static class AnimalScenes2
	{
		/// The pig plays his game boy by the duck pen; the pen's door opens, the ducks walk out, the pig walks over
		/// (along PigPushPath) to push the door shut, the ducks run back in when he comes, and he walks back to sit.
		public static void Pig()
		{
			AnimalMapScene scene = At(AnimalType.Pig);
			AnimalSceneKit.Sounds(scene, AnimalType.Pig, "pigPlayingGame", "pigVoiceHuh", "pigWhistling", "fenceOpen", "fenceClose", "duck_loop1", "duck_loop2");
			GameObject doorGo = SceneKit.Object("DuckDoor", scene.transform, new Vector3(0f, 0f, 3f));
			GameObject gate = SceneKit.Object("Gate", doorGo.transform);
			Transform open = SceneKit.Object("GateOpen", doorGo.transform).transform;
			open.localRotation = Quaternion.Euler(0f, -100f, 0f);
			DuckDoor door = SceneKit.Add<DuckDoor>(doorGo, "door", gate, "doorOpenRotation", open);

			Vector3 seat = new Vector3(-7f, 0f, -2f), atDoor = new Vector3(-0.8f, 0f, 2.2f);
			Transform sit = SceneKit.Object("PigSitPosition", scene.transform, seat).transform;
			LeanTweenPath push = AnimalSceneKit.Path(scene, "PigPushPath", seat, new Vector3(-2f, 0f, 0.5f), new Vector3(-5f, 0f, -0.5f), atDoor);
			LeanTweenPath back = AnimalSceneKit.Path(scene, "PigBackPath", atDoor, new Vector3(-5f, 0f, -2.5f), new Vector3(-2f, 0f, -0.5f), seat);
			Pig pig = AnimalSceneKit.Animal<Pig>(scene, AnimalType.Pig, seat);
			GameObject model = SceneKit.Object("PigModel", pig.transform);
			Animator pigAnimator = pig.gameObject.AddComponent<Animator>();
			Clips(pigAnimator, "PickUpGameBoy", 1.5f, "OnPickUpGameBoyFinish", "PlayGameBoy1", 2f, "OnPlayGameBoyFinish", "PlayGameBoy2", 2f, "OnPlayGameBoyFinish",
				"JumpUpAngry", 1.2f, "OnSurpriseFinish", "WalkHoldDoor", 1f, null, "ToSit", 1f, "OnSitDown", "StandWave", 2f, "OnWaveFinish");
			pigAnimator.AddState("Walk", 1f, true);
			GameObject gameBoyGo = SceneKit.Object("GameBoy", model.transform, new Vector3(0f, 0.5f, 0.4f));
			Animator gameBoy = gameBoyGo.AddComponent<Animator>();
			Clips(gameBoy, "OnGround", 1f, null, "PickUp", 1.5f, null, "Play1", 2f, null, "Play2", 2f, null, "Fall", 1f, null);
			SceneKit.Set(pig, "pigAnimator", pigAnimator);
			SceneKit.Set(pig, "gameBoyAnimator", gameBoy);
			SceneKit.Set(pig, "pigLookObject", AnimalSceneKit.Look(pig.gameObject, model.transform));
			SceneKit.Set(pig, "model", model);
			SceneKit.Sphere(pig.gameObject, 0.8f);
			pig.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			AnimalState play = SceneKit.Add<PigStatePlayGame>(pig.gameObject, "minOpenDoorTime", 4f, "maxOpenDoorTime", 6f, "door", door, "sitPosition", sit, "minSurpriseTime", 5f, "maxSurpriseTime", 6f);
			AnimalState pushState = SceneKit.Add<PigStatePushDuck>(pig.gameObject, "door", door, "path", push, "pushDuckTime", 5f);
			AnimalState backState = SceneKit.Add<PigStateWalkBack>(pig.gameObject, "sitPosition", sit, "backPath", back, "backTime", 4f);
			AnimalSceneKit.Cycle(pig.GetComponent<AnimalStateMachine>(), new[] { play, pushState, backState }, play);

			DuckWayPointManager points = YardWayPoints(scene);
			Vector3[] homes = { new Vector3(-1.5f, 0f, 5f), new Vector3(1.5f, 0f, 5f), new Vector3(0f, 0f, 7.5f) };
			for (int i = 0; i < homes.Length; i++) YardDuck(scene, "Duck" + (i + 1), homes[i], points, door);
		}

		/// The yard's way points: four inside the pen, four outside by the pig's path, one at the door; each
		/// inside or outside point is near the others of its side.
		static DuckWayPointManager YardWayPoints(AnimalMapScene scene)
		{
			GameObject go = SceneKit.Object("DuckWayPoints", scene.transform);
			GameObject doorPoints = SceneKit.Object("WayPointDoor", go.transform);
			DuckWayPoint doorPoint = SceneKit.Add<DuckWayPoint>(SceneKit.Object("Door0", doorPoints.transform, new Vector3(0f, 0f, 3f)), "type", DuckWayPointType.Door, "nearByPoints", new DuckWayPoint[0]);
			GameObject inside = WayPoints(go, "WayPointsIn", DuckWayPointType.Inside, doorPoint, new Vector3(-1.5f, 0f, 5f), new Vector3(1.5f, 0f, 5f), new Vector3(-1.5f, 0f, 7.5f), new Vector3(1.5f, 0f, 7.5f));
			GameObject outside = WayPoints(go, "WayPointsOut", DuckWayPointType.Outside, doorPoint, new Vector3(-4f, 0f, -0.8f), new Vector3(-2.5f, 0f, 0.2f), new Vector3(-0.5f, 0f, 0.5f), new Vector3(-1.8f, 0f, 1.8f));
			return SceneKit.Add<DuckWayPointManager>(go, "wayPointIn", inside, "wayPointOut", outside, "doorWayPoint", doorPoints);
		}

		static GameObject WayPoints(GameObject parent, string name, DuckWayPointType type, DuckWayPoint doorPoint, params Vector3[] places)
		{
			GameObject go = SceneKit.Object(name, parent.transform);
			DuckWayPoint[] all = new DuckWayPoint[places.Length];
			for (int i = 0; i < places.Length; i++) all[i] = SceneKit.Add<DuckWayPoint>(SceneKit.Object(name + i, go.transform, places[i]), "type", type, "doorWayPoint", doorPoint);
			foreach (DuckWayPoint p in all) SceneKit.Set(p, "nearByPoints", System.Array.FindAll(all, o => o != p));
			return go;
		}

		/// A yard duck: its own machine (inside, walk out, outside, run back), a trigger that feels the pig coming,
		/// and its model's animator.
		static void YardDuck(AnimalMapScene scene, string name, Vector3 home, DuckWayPointManager points, DuckDoor door)
		{
			GameObject go = SceneKit.Object(name, scene.transform, home);
			AnimalStateMachine machine = SceneKit.Add<AnimalStateMachine>(go, "animalType", AnimalType.Pig, "animalStatesForStart", new System.Collections.Generic.List<AnimalState>());
			SceneKit.Add<Duck>(go, "wayPointManager", points, "walkSpeed", 1f, "runSpeed", 5f);
			SceneKit.Sphere(go, 1.2f, true);
			Animator animator = SceneKit.Object(name + "Model", go.transform).AddComponent<Animator>();
			animator.AddState("idle_land", 1f, true);
			animator.AddState("walk", 0.6f, true);
			animator.AddState("run", 0.4f, true);
			AnimalState inside = SceneKit.Add<DuckStateInside>(go, "door", door);
			AnimalSceneKit.Cycle(machine, new AnimalState[] { inside, go.AddComponent<DuckStateWalkOut>(), go.AddComponent<DuckStateOutside>(), go.AddComponent<DuckStateRunBack>() }, inside);
			scene.animalStateMachineList.Add(machine);
		}

		/// The scene root, where the animal's loader stands on the map.
		static AnimalMapScene At(AnimalType animalType)
		{
			AnimalMapScene scene = AnimalSceneKit.Scene(animalType);
			scene.transform.position = MapScene.AnimalPlace(animalType);
			return scene;
		}

		/// Clips that play once: triples of name, length and the event sent at their end (none when null).
		static void Clips(Animator animator, params object[] clips)
		{
			for (int i = 0; i + 2 < clips.Length; i += 3)
			{
				AnimatorStateEntry s = animator.AddState((string)clips[i], (float)clips[i + 1]);
				if (clips[i + 2] != null) s.Event((float)clips[i + 1], (string)clips[i + 2]);
			}
		}
	}
}
