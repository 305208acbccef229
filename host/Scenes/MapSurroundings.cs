using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	/// The map's surroundings, on the ground south of the animals: the music regions (the village around the start,
	/// the forest at x -70, z 40) with the music player on the panda, the river along z = -60 (its sounds, its box),
	/// birds at (-70, -40), the duck flock's meadow at (-70, -100) with its pond south of it, and along z = -100 a
	/// flower field (x 100), the windmill (200), the bell tower (300), the falling leaves (400) and a map duck (500);
	/// the sound sets that the panda's DynamicSoundLoader loads near it.
	public static class MapSurroundings
	{
		/// <summary>
		/// Must run after MapPanda.Build: FindObjectOfType returns null without a ZenleTixPostman,
		/// and .gameObject then throws.
		/// </summary>
		public static void Build()
		{
			GameObject panda = Object.FindObjectOfType<ZenleTixPostman>().gameObject;
			// NameToLayer gives -1 for an unknown name, so layer 10 is defined only then and a
			// second Build keeps the first definition.
			if (LayerMask.NameToLayer("ObjectsOnGround") < 0) LayerMask.Define("ObjectsOnGround", 10);
			Music(panda);
			River();
			Birds(new Vector3(-70f, 0f, -40f), 1);
			Props();
			Ducks(new Vector3(-70f, 0f, -100f));
			FlowerField(new Vector3(100f, 0f, -100f));
			MapDuck(new Vector3(500f, 0f, -100f));
		}

		/// A trigger box of a size at a place, under a parent, on the Ignore Raycast layer (touches pass it).
		static GameObject Zone(string name, Transform parent, Vector3 position, Vector3 size)
		{
			GameObject go = SceneKit.Object(name, parent, position);
			go.layer = MapScene.ZoneLayer;
			SceneKit.Box(go, size, true);
			return go;
		}

		/// A dynamically loaded sound set at a place: its AudioSources, and the sounds data Resources holds for it.
		static GameObject LoadedSounds(string name, Vector3 position, params string[] sounds)
		{
			GameObject data = new GameObject(name + "Data");
			Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
			// Keys are lowercased: "birdFly" is stored as "birdfly", and two names differing only
			// in case leave one clip, the later one.
			foreach (string sound in sounds) clips[sound.ToLower()] = new AudioClip(sound, 1f);
			data.AddComponent<SoundHolder>().ResetSounds(clips);
			// Stored under "soundsdata/" plus the set's name, e.g. "soundsdata/BirdSounds1".
			Engine.RegisterResource("soundsdata/" + name, data);
			GameObject set = SceneKit.SoundSet(name, name, false, 0f, sounds);
			set.transform.position = position;
			return set;
		}

		/// The music player on the panda (its clips by region, the forest's birds), the music regions, and
		/// the loader of the near sound sets.
		static void Music(GameObject panda)
		{
			// No region below selects CountrySide; only Village and Forest zones exist.
			AudioClip[] clips = { new AudioClip("Village", 30f), new AudioClip("Forest", 30f), new AudioClip("CountrySide", 30f) };
			SceneKit.Sound(panda.transform, "Music", 0f, true).loop = true;
			SceneKit.Add<MusicPlayer>(panda, "startType", MusicType.Village, "musicSourcePath", "Music/", "audioClipList", clips, "switchTime", 4f);
			SceneKit.Add<DynamicSoundLoader>(panda, "referenceObject", panda.transform);
			GameObject regions = SceneKit.Object("MusicRegions");
			// The village zone covers x and z -20 to 20, the forest x -90 to -50 and z 20 to 60;
			// they don't overlap.
			SceneKit.Add<MusicTrigger>(Zone("VillageMusic", regions.transform, Vector3.zero, new Vector3(40f, 10f, 40f)), "type", MusicType.Village);
			SceneKit.Add<MusicTrigger>(Zone("ForestMusic", regions.transform, new Vector3(-70f, 0f, 40f), new Vector3(40f, 10f, 40f)), "type", MusicType.Forest);
		}

		/// The river along z = -60 from x = -50 to 50: its sound zone (volume by the distance to its middle
		/// line), its water (River), its ends, and a box on its bank with the bank's wall.
		static void River()
		{
			GameObject river = SceneKit.Object("River", null, new Vector3(0f, 0f, -60f));
			AudioSource loop1 = SceneKit.Sound(river.transform, "RiverLoop1", 4f, false), loop2 = SceneKit.Sound(river.transform, "RiverLoop2", 4f, false);
			loop1.loop = loop2.loop = true;
			// The sound zone spans z -80 to -40, 20 m either side of the middle line, the same as
			// maxDistance below.
			Zone("RiverSoundZone", river.transform, Vector3.zero, new Vector3(100f, 10f, 40f)).AddComponent<RiverSoundTrigger>();
			SceneKit.Add<RiverSoundPlayer>(river, "player1", loop1.GetComponent<AudioVolumeControl>(), "player2", loop2.GetComponent<AudioVolumeControl>(), "maxDistance", 20f, "minDistance", 2f);
			// The water covers z -64 to -56, from x -50 to 50, between the two ends below.
			SceneKit.Add<River>(Zone("RiverWater", river.transform, Vector3.zero, new Vector3(100f, 4f, 8f)), "forceProperties", new WaterConstantForceProperties(), "waveProperties", new WaterWaveProperties());
			Transform[] ends = { SceneKit.Object("RiverEndWest", river.transform, new Vector3(-50f, 0f, 0f)).transform, SceneKit.Object("RiverEndEast", river.transform, new Vector3(50f, 0f, 0f)).transform };
			SceneKit.Add<RiverBoxesDestinationManager>(river, "_endPoints", ends);
			// The wall sits at z -55.5, inside the bank entry zone (z -56 to -54) that is handed
			// its collider.
			GameObject wall = SceneKit.Object("RiverBankWall", river.transform, new Vector3(0f, 0f, 4.5f));
			BoxCollider wallCollider = SceneKit.Box(wall, new Vector3(100f, 2f, 0.5f));
			SceneKit.Add<BoxRiverEntryTrigger>(Zone("RiverBankEntry", river.transform, new Vector3(0f, 0f, 5f), new Vector3(100f, 4f, 2f)), "wallCollider", wallCollider);
			// A unit box centred 0.52 up has its bottom at 0.02; at z -52 it stands north of the
			// bank wall.
			RiverBox(river.transform, new Vector3(20f, 0.52f, 8f));
		}

		/// A river box: the box (Box, its body, its hit sound, its floating agent and effect), its model and its splash.
		static void RiverBox(Transform river, Vector3 position)
		{
			GameObject holder = SceneKit.Object("RiverBox", river, position);
			GameObject box = SceneKit.Object("Box", holder.transform);
			box.tag = "Box";
			SceneKit.Box(box, Vector3.one);
			SceneKit.Add<Rigidbody>(box, "isKinematic", true);
			SceneKit.Sound(box.transform, "BoxHit", 0.5f, false);
			NavMeshAgent agent = SceneKit.Add<NavMeshAgent>(box, "speed", 3f);
			// The agent starts disabled; FloatingBoxAgent holds it.
			agent.enabled = false;
			Transform model = SceneKit.Object("BoxModel", holder.transform).transform;
			SceneKit.Add<FloatingBoxAgent>(box, "model", model, "agent", agent);
			box.AddComponent<WaterFloatingEffect>();
			SceneKit.Add<Box>(box, "activationDistance", 15f);
			SceneKit.Object("JumpingSplash", holder.transform).AddComponent<ParticleSystem>().playOnAwake = false;
		}

		/// A group of two birds hopping between their walk points, flying off along their path when something
		/// comes within 8 m, with its sound set (BirdSounds<id>).
		static void Birds(Vector3 position, int birdId)
		{
			GameObject group = SceneKit.Object("BirdGroup" + birdId, null, position);
			// The 8 m trigger sphere is on the group, so it stays put while the birds move.
			SceneKit.Sphere(group, 8f, true);
			group.layer = MapScene.ZoneLayer;
			for (int i = 1; i <= 2; i++)
			{
				// Birds at x -1 and 1 from the group's centre.
				GameObject bird = SceneKit.Object("Bird" + i, group.transform, new Vector3(2f * i - 3f, 0f, 0f));
				GameObject model = SceneKit.Object("Bird" + i + "Model", bird.transform);
				Animator animator = model.AddComponent<Animator>();
				animator.AddState("EmptyState", 1f, true);
				foreach (string state in new[] { "idle", "fly", "jump", "peck" })
				{
					// jump plays once and returns to idle; the other states loop. Each state is
					// entered by the parameter of its own name.
					animator.AddState(state, 0.5f, state != "jump", state == "jump" ? "idle" : null);
					animator.AddTransition(state, state);
				}
				Shadow shadow = SceneKit.Object("Bird" + i + "Shadow", bird.transform).AddComponent<Shadow>();
				SceneKit.Object("Bird" + i + "Feathers", bird.transform).AddComponent<ParticleSystem>().playOnAwake = false;
				GameObject points = SceneKit.Object("Bird" + i + "WalkPoints", bird.transform);
				points.AddComponent<BirdWalkPointsManager>();
				// Walk points at (-1, 0, 0), (0, 0, 1) and (1, 0, 0) from the bird.
				for (int p = 0; p < 3; p++) SceneKit.Object("WalkPoint" + p, points.transform, new Vector3(p - 1f, 0f, p % 2)).AddComponent<BirdWalkPoint>();
				Vector3 up = new Vector3(0f, 10f, 0f);
				LeanTweenPath path = SceneKit.Add<LeanTweenPath>(SceneKit.Object("Bird" + i + "FlyPath", bird.transform), "pts", new Transform[0]);
				// World points taken from the group's position, so both birds share one loop that
				// starts and ends 10 m above it; at (-70, 0, -40) it runs (-70, 10, -40), (-60,
				// 10, -30), (-80, 10, -30) and back. pts stays empty; vec3 gives the path.
				path.vec3 = new[] { position + up, position + up + new Vector3(10f, 0f, 10f), position + up + new Vector3(-10f, 0f, 10f), position + up };
				SceneKit.Add<FleeBird>(bird, "bird", model, "shadow", shadow,
					"flyPath", new FleeBird.BirdFlyPath { path = path, fleeTime = 1f, returnTime = 2f, flySpeed = 8f },
					"walkPath", new FleeBird.BirdWalkPath { time = 0.5f, rotationTime = 0.2f }, "idle", new FleeBird.BirdIdle { minIdleTime = 1f, maxIdleTime = 2f });
			}
			SceneKit.Add<FleeBirdGroup>(group, "birdId", birdId);
			LoadedSounds("BirdSounds" + birdId, position, "birdFly");
		}

		/// The windmill (its fan turns and sounds near the panda), the bell tower (rings after enough passes of
		/// the panda) with its sound set, and the falling leaves (on when riding in, off when riding out).
		static void Props()
		{
			GameObject windmill = SceneKit.Object("Windmill", null, new Vector3(200f, 0f, -100f));
			SceneKit.Sound(windmill.transform, "WindmillSound", 3f, false).loop = true;
			SceneKit.Add<WindmillFanRotator>(SceneKit.Object("WindmillFan", windmill.transform, new Vector3(0f, 8f, 0f)), "speed", 90f);
			GameObject tower = SceneKit.Object("BellTower", null, new Vector3(300f, 0f, -100f));
			SceneKit.Add<TowerBellManager>(SceneKit.Object("Bell", tower.transform, new Vector3(0f, 12f, 0f)), "activationDistance", 25f,
				"defaultVolume", 1f, "numberOfBellRingsEachTime", 2, "lenghtOfTheBellSound", 2f, "pandaTresspassRequiredToRing", 2f);
			LoadedSounds("BellSoundDictionary", tower.transform.position, "BellSound");
			GameObject leaves = SceneKit.Object("Leaves", null, new Vector3(400f, 0f, -100f));
			ParticleSystem falling = SceneKit.Object("FallingLeaves", leaves.transform, new Vector3(0f, 15f, 0f)).AddComponent<ParticleSystem>();
			// LeavesOn covers x 395 to 405 and LeavesOff x 425 to 435; both act on the one shared
			// particle system, and LeavesOn keeps the default trigger type.
			SceneKit.Add<SkyFallingLeavesTrigger>(Zone("LeavesOn", leaves.transform, Vector3.zero, new Vector3(10f, 10f, 10f)), "particleSystem", falling);
			SceneKit.Add<SkyFallingLeavesTrigger>(Zone("LeavesOff", leaves.transform, new Vector3(30f, 0f, 0f), new Vector3(10f, 10f, 10f)),
				"particleSystem", falling, "triggerType", SkyFallingLeavesTrigger.TriggerType.TurnOff);
		}

		/// A flock of three ducks on the NavMesh: their meadow (walk area) north of the pond (swim area), the
		/// pond's edge ("DuckJump") between them, each duck with its states, escape zone, voices and waves.
		static void Ducks(Vector3 meadow)
		{
			// The pond is 20 m south: the meadow spans z -110 to -90, the pond z -128 to -112, and
			// the 1 m deep edge zone at z -111 lies in the 2 m gap.
			Vector3 pond = meadow + new Vector3(0f, 0f, -20f);
			// The meadow is walkable under the Squirrel name, the pond under Water.
			NavMesh.AddWalkableArea(new Bounds(meadow, new Vector3(20f, 1f, 20f)), "Squirrel");
			NavMesh.AddWalkableArea(new Bounds(pond, new Vector3(20f, 1f, 16f)), "Water");
			GameObject group = SceneKit.Object("DuckFlock", null, meadow);
			GameObject walk = SceneKit.Object("DuckMeadow", group.transform);
			SceneKit.Add<DuckAgentArea>(walk, "radius", 4f);
			GameObject swim = SceneKit.Object("DuckPond", group.transform, pond - meadow);
			SceneKit.Add<DuckAgentArea>(swim, "radius", 4f);
			DuckMoveAreasManager areas = SceneKit.Add<DuckMoveAreasManager>(SceneKit.Object("DuckAreas", group.transform), "walkAreas", walk, "swimAreas", swim);
			Zone("PondEdge", group.transform, new Vector3(0f, 0f, -11f), new Vector3(20f, 4f, 1f)).tag = "DuckJump";
			for (int i = 1; i <= 3; i++)
			{
				// Ducks at x -2, 0 and 2 from the meadow centre.
				GameObject duck = SceneKit.Object("Duck" + i, group.transform, new Vector3(2f * i - 4f, 0f, 0f));
				SceneKit.Sphere(duck, 0.3f, true);
				SceneKit.Add<Rigidbody>(duck, "isKinematic", true, "useGravity", false);
				duck.AddComponent<NavMeshAgent>();
				duck.AddComponent<NavMeshObstacle>().enabled = false;
				Transform model = SceneKit.Object("Duck" + i + "Model", duck.transform).transform;
				Animator animator = model.gameObject.AddComponent<Animator>();
				animator.AddState("EmptyState", 1f, true);
				foreach (string state in new[] { "walk", "run", "swim" }) { animator.AddState(state, 1f, true); animator.AddTransition(state, state); }
				// jump plays once and ends in swim.
				animator.AddState("jump", 0.5f, false, "swim");
				animator.AddTransition("jump", "jump");
				animator.AddState("idle_walk", 1f, true);
				// idle_walk true enters idle_walk; false moves to walk. idle_water below does the
				// same with swim.
				animator.AddTransition("idle_walk", "idle_walk", true);
				animator.AddTransition("idle_walk", "walk", false);
				animator.AddState("idle_water", 1f, true);
				animator.AddTransition("idle_water", "idle_water", true);
				animator.AddTransition("idle_water", "swim", false);
				GameObject waves = SceneKit.Object("Duck" + i + "Waves", duck.transform);
				waves.AddComponent<FloatingWavesActivator>();
				SceneKit.Object("Duck" + i + "WaveParticles", waves.transform).AddComponent<ParticleSystem>();
				foreach (string voice in new[] { "duckVoiceOne", "duckVoiceRun", "duckVoiceRiver" }) SceneKit.Sound(duck.transform, voice, 1f, false);
				// The escape zone is a child of the flock, not of the duck, so it stays on the
				// meadow centre with its 6 m radius while the duck moves.
				GameObject escape = SceneKit.Object("Duck" + i + "EscapeZone", group.transform);
				SceneKit.Sphere(escape, 6f, true);
				// the machine comes first: it hands the trigger messages to its current state before the states get them
				DuckStateMachine machine = SceneKit.Add<DuckStateMachine>(duck, "stateOnStart", DuckStatesEnum.Walk, "duckMoveAreasManager", areas, "animator", animator,
					"escapeTrigger", escape.AddComponent<DuckEscapeTrigger>(), "model", model, "duckAbleToWalk", true);
				// The states are added after the machine. Run is four times walk's speed, and only
				// swim has a time limit (8 s).
				machine.states = new DuckStateMachine.DuckStates
				{
					walkState = SceneKit.Add<DuckStateWalking>(duck, "agentProperties", new DuckState.DuckAgentProperties { speed = 1f, acceleration = 8f, angularSpeed = 360f }),
					runState = SceneKit.Add<DuckStateRun>(duck, "agentProperties", new DuckState.DuckAgentProperties { speed = 4f, acceleration = 8f, angularSpeed = 720f }),
					swimState = SceneKit.Add<DuckStateSwim>(duck, "agentProperties", new DuckState.DuckAgentProperties { speed = 1f, acceleration = 8f, angularSpeed = 360f }, "maxTimeOnState", 8f),
				};
			}
			// Added once all three ducks exist.
			group.AddComponent<DuckGroup>();
		}
	
		/// A flower field of 20 x 20 m: its flowers, its ground texture, the sparks that follow the bike, the
		/// shadow, the overlay camera.
		static void FlowerField(Vector3 position)
		{
			// The field covers x 90 to 110 and z -110 to -90.
			GameObject field = Zone("FlowerField", null, position, new Vector3(20f, 4f, 20f));
			GameObject texture = SceneKit.Object("FieldTexture", field.transform);
			texture.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("FlowerField"));
			Camera camera = SceneKit.Object("FieldCamera", field.transform).AddComponent<Camera>();
			ParticleSystem shadow = SceneKit.Object("FieldShadow", field.transform).AddComponent<ParticleSystem>();
			shadow.playOnAwake = false;
			GameObject sparks = SceneKit.Object("FieldSparks");
			// The sparks object is registered as a resource and is also FieldActivator's only
			// particle prefab.
			sparks.AddComponent<ParticleSystem>().emissionRate = 20f;
			Engine.RegisterResource("map/FieldSparks", sparks);
			GameObject flowers = SceneKit.Object("Flowers", field.transform);
			for (int i = 0; i < 3; i++)
			{
				// Flowers at x -4, 0 and 4; maxAngle and flowerWiggleTime take bytes, hence the
				// casts.
				SceneKit.Add<FlowerRotation>(SceneKit.Object("Flower" + i, flowers.transform, new Vector3(4f * i - 4f, 0f, 0f)),
					"defaultRotationSpeedMax", 20f, "defaultRotationReduction", 5f, "defaultHitSpeed", 60f, "maxAngle", (byte)15, "flowerWiggleTime", (byte)4);
			}
			// The field's own MeshRenderer is added here and passed as renderer.
			SceneKit.Add<FieldActivator>(field, "renderer", field.AddComponent<MeshRenderer>(), "fieldTexture1", texture, "fieldCamera", camera,
				"shadowParticleSystem", shadow, "particlePrefabs", new List<GameObject> { sparks }, "flowersTransform", flowers.transform, "speed", 0.2f,
				"offset", new Vector2(0.5f, 0f), "defaultHeightForParticles", 0.1f, "minimumScooterSpeed", 1f, "minimumSpeedToDelaySpawn", 5f,
				"distanceDelayMultiply", 1f, "beginingSpawnDecrease", 2f);
		}

		/// A map duck on its meadow, with the pond south of it behind the water's edge (DuckWaterEntryCollider);
		/// it escapes from the panda coming within 5 m.
		static void MapDuck(Vector3 meadow)
		{
			GameObject root = SceneKit.Object("MapDuck", null, meadow);
			DuckMoveArea walk = SceneKit.Object("MapDuckMeadow", root.transform).AddComponent<DuckMoveArea>();
			// The meadow box (10 x 10) spans z -105 to -95 at y -2, the pond box (8 x 8) z -124 to
			// -116; the water edge at z -113 lies between them, 2.5 m from the pond box.
			SceneKit.Box(SceneKit.Object("MapDuckMeadowArea", walk.transform, new Vector3(0f, -2f, 0f)), new Vector3(10f, 0.2f, 10f));
			DuckMoveArea swim = SceneKit.Object("MapDuckPond", root.transform).AddComponent<DuckMoveArea>();
			SceneKit.Box(SceneKit.Object("MapDuckPondArea", swim.transform, new Vector3(0f, -2f, -20f)), new Vector3(8f, 0.2f, 8f));
			Zone("MapDuckWaterEdge", root.transform, new Vector3(0f, -0.5f, -13f), new Vector3(12f, 1.1f, 1f)).AddComponent<DuckWaterEntryCollider>();
			GameObject body = SceneKit.Object("MapDuckBody", root.transform, new Vector3(0f, 1f, 0f));
			body.tag = "Duck";
			body.AddComponent<CharacterController>();
			body.AddComponent<DuckMove>();
			body.AddComponent<DuckObstacleAvoidance>();
			GameObject avoidance = SceneKit.Object("MapDuckAvoidance", body.transform);
			avoidance.layer = MapScene.ZoneLayer;
			// The 5 m avoidance sphere is a child of the body, so it follows the duck; the zone
			// layer lets touches pass it.
			SceneKit.Sphere(avoidance, 5f, true);
			avoidance.AddComponent<DuckAvoidanceCollider>();
			// Ground stays last 60 to 80 s and pond stays 10 to 20 s; walk and swim moves come
			// every 2 to 4 s.
			SceneKit.Add<MapDuck>(root, "walkFrequency", new DuckMoveFrequencyProperties { min = 2f, max = 4f }, "swimFrequency", new DuckMoveFrequencyProperties { min = 2f, max = 4f },
				"walkingProperties", new DuckMoveProperties(), "runningProperties", new DuckMoveProperties { moveSpeed = 4f, turnSpeed = 360f, accelerationSpeed = 4f },
				"swimmingProperties", new DuckMoveProperties(), "walkingArea", walk, "swimmingArea", swim,
				"maxTimeOnGround", new DuckMoveFrequencyProperties { min = 60f, max = 80f }, "maxTimeOnPond", new DuckMoveFrequencyProperties { min = 10f, max = 20f });
		}
	}
}
