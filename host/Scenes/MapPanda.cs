using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	/// The panda on its scooter, as the map holds it: the root "Panda" (tag Player, on the Ignore Raycast layer so
	/// touches and ground rays pass it) is the sphere of the scooter's body (radius 0.5, its centre the root) with the
	/// Rigidbody, the state machine, the scooter physics and a NavMeshObstacle (the guide keeps off it); its children
	/// are the panda's Animator (PandaAnimation), the scooter's Animator (ScooterAnimation), the wheels the ground
	/// rays start from, the skid-mark creator with a skid mark per ground type, the particle points, the jump dust
	/// and the shadow projector.
	public static class MapPanda
	{
		/// <summary>
		/// groundMask limits the wheels' ground rays; obstacleMask limits the wall-avoidance and
		/// obstacle-collision rays.
		/// </summary>
		public static GameObject Build(Vector3 position, int groundMask, int obstacleMask)
		{
			GameObject panda = SceneKit.Object("Panda", null, position);
			panda.tag = "Player";
			panda.layer = MapScene.ZoneLayer;
			Transform t = panda.transform;
			// Ground level is 0.5 below the root, the bottom of the 0.5 body sphere; the feet
			// point, both models, the particle points and the skid marks all sit there.
			Transform pandaPosition = SceneKit.Object("PandaPosition", t, new Vector3(0f, -0.5f, 0f)).transform;
			Transform head = SceneKit.Object("PandaHeadPoint", t, new Vector3(0f, 1.6f, 0f)).transform;
			// Wheel spheres of radius 0.3 centred 0.2 below the root reach down to -0.5, the same
			// ground level as the body sphere.
			Transform frontWheel = Wheel(t, "FrontWheel", 0.7f), backWheel = Wheel(t, "BackWheel", -0.7f);
			// Handed to PandaPhysicManager below as physicProperties.centerOfMass.
			Transform centerOfMass = SceneKit.Object("CenterOfMass", t, new Vector3(0f, -0.2f, 0f)).transform;
			// Start of the wall-avoidance rays, 0.9 ahead of the root.
			Transform raycastPoint = SceneKit.Object("RaycastPoint", t, new Vector3(0f, 0f, 0.9f)).transform;
			Transform groundParticlePoint = SceneKit.Object("BikeGroundParticlePoint", t, new Vector3(0f, -0.5f, -0.8f)).transform;
			Transform fieldShadowPoint = SceneKit.Object("FieldShadowParticlePoint", t, new Vector3(0f, -0.5f, 0f)).transform;
			ParticleSystem jumpDust = SceneKit.Object("GroundJumpParticle", t, new Vector3(0f, -0.5f, 0f)).AddComponent<ParticleSystem>();
			jumpDust.playOnAwake = false;
			SceneKit.Object("PandaShadow", t, new Vector3(0f, 2f, 0f)).AddComponent<Projector>();
			PandaModel(t);
			ScooterModel(t);
			SkidMarkCreator skidmarks = SkidMarks(t);

			Rigidbody body = panda.AddComponent<Rigidbody>();
			body.mass = 2f;
			SceneKit.Sphere(panda, 0.5f).enabled = false;
			// The landing material has no bounce and no dynamic friction; PandaPhysicManager gets
			// it with a 0.5 s lifetime.
			PhysicMaterial normal = new PhysicMaterial { name = "PandaNormal" }, landing = new PhysicMaterial { name = "PandaLanding", bounciness = 0f, dynamicFriction = 0f };
			SceneKit.Add<PandaAnimationManager>(panda);
			SceneKit.Add<ScooterGroundReader>(panda, "frontWheel", frontWheel, "backWheel", backWheel, "raycastLayer", (LayerMask)groundMask, "verticalAngleSpeed", 10f, "maxGroundDistance", 0.1f);
			SceneKit.Add<ScooterTurning>(panda, "scooterBody", t, "lowSpeedTurningSmooth", 1f, "highSpeedTurningSmooth", 1.5f);
			SceneKit.Add<ScooterVelocity>(panda, "acceleration", 3f, "breakSmooth", 3f);
			panda.AddComponent<ScooterHandlebarControl>();
			SceneKit.Add<ScooterInclinationControl>(panda, "returnSmooth", 3f);
			// The skid trigger must exist before the sound manager takes it, and the sound manager
			// before ZenleTixPostman; keep this order.
			SkidmarkTrigger skid = SceneKit.Add<SkidmarkTrigger>(panda, "pandaScooter", t, "skidmarkCreator", skidmarks);
			panda.AddComponent<PandaLeanRotater>();
			SceneKit.Add<PandaWallAvoidance>(panda, "pandaBike", t, "raycastPoint", raycastPoint, "raycastLayer", (LayerMask)obstacleMask, "AvoidenceDistance", 1f);
			PandaPhysicManager physic = panda.AddComponent<PandaPhysicManager>();
			physic.physicProperties = new PandaPhysicManager.PhysicInspectorParameters { centerOfMass = centerOfMass, touchIgnoreDistance = 1.5f };
			physic.obstacleInteraction = new PandaPhysicManager.PhysicHitObstacleParameters { obstacleCollisionRayLayer = obstacleMask, speedPercentageForBouncing = 0.3f };
			physic.pandaPhysicMaterials = new PandaPhysicManager.PandaPhysicMaterials { normalMaterial = normal, landingMaterial = landing, landingMaterialLifetime = 0.5f };
			PandaSoundManager sounds = SceneKit.Add<PandaSoundManager>(panda, "skiddmarkTrigger", skid);
			SceneKit.Add<ZenleTixPostman>(panda, "_pandaSoundManager", sounds, "_pandaPosition", pandaPosition, "_pandaHeadPoint", head,
				"_bikeGroundParticlePoint", groundParticlePoint, "_fieldShadowParticlePoint", fieldShadowPoint, "_groundJumpParticle", jumpDust);
			panda.AddComponent<NavMeshObstacle>();
			panda.AddComponent<PandaStateMachine>();
			return panda;
		}

		static Transform Wheel(Transform panda, string name, float z)
		{
			GameObject wheel = SceneKit.Object(name, panda, new Vector3(0f, -0.2f, z));
			SceneKit.Sphere(wheel, 0.3f);
			return wheel.transform;
		}

		/// The panda riding: speed, steering, inclination and lean blend on layer 0, random idles; jumps and tricks on
		/// layer 1, the bump on layer 2, the look on layer 3; layer 5 walks out of the post office onto the bike.
		static void PandaModel(Transform panda)
		{
			GameObject model = SceneKit.Object("PandaModel", panda, new Vector3(0f, -0.5f, 0f));
			// parts, names and at run in step: index i of each makes one point, and PandaAnimation
			// below takes parts[0] to parts[6] by position. Change all three together.
			Transform[] parts = new Transform[7];
			string[] names = { "HandLeft", "HandRight", "AnchorLeft", "AnchorRight", "LookAnchor", "FixView", "BoxTransform" };
			// Each anchor is its hand point moved 0.05 forward.
			Vector3[] at = { new Vector3(-0.3f, 1.2f, 0.5f), new Vector3(0.3f, 1.2f, 0.5f), new Vector3(-0.3f, 1.2f, 0.55f),
				new Vector3(0.3f, 1.2f, 0.55f), new Vector3(0f, 1.7f, 0f), new Vector3(0f, 1.7f, 0f), new Vector3(0f, 1.1f, 0.4f) };
			for (int i = 0; i < parts.Length; i++) parts[i] = SceneKit.Object(names[i], model.transform, at[i]).transform;
			Animator animator = model.AddComponent<Animator>();
			animator.AddState("ride", 1f, true);
			animator.AddState("idle_1", 2f, false, "ride").Event(2f, "OnIdleAnimationComplete");
			animator.AddState("idle_2", 2.5f, false, "ride").Event(2.5f, "OnIdleAnimationComplete");
			// RdmIdle 0 picks idle_1 and 1 picks idle_2, both only from ride; each idle fires
			// OnIdleAnimationComplete at its last moment and then goes back to ride.
			animator.AddTransition("RdmIdle", "idle_1", 0, "ride");
			animator.AddTransition("RdmIdle", "idle_2", 1, "ride");
			// On layer 1 only jump_end returns by itself, to no_jump.
			animator.AddState("no_jump", 1f, true, null, 1);
			animator.AddState("prepare_jump", 0.3f, false, null, 1);
			animator.AddState("jump", 0.8f, false, null, 1);
			animator.AddState("trick_1", 0.8f, false, null, 1);
			animator.AddState("trick_2", 0.8f, false, null, 1);
			animator.AddState("trick_3", 0.8f, false, null, 1);
			animator.AddState("jump_end", 0.3f, false, "no_jump", 1);
			animator.AddTransition("PrepareToTrick", "prepare_jump");
			animator.AddTransition("DoJump", "jump");
			for (int i = 1; i <= 3; i++) animator.AddTransition("DoTrick" + i, "trick_" + i, true);
			animator.AddState("no_bump", 1f, true, null, 2);
			animator.AddState("bump", 0.6f, false, "no_bump", 2);
			animator.AddTransition("Bump", "bump");
			animator.AddState("no_look", 1f, true, null, 3);
			animator.AddState("look", 1f, true, null, 3);
			animator.AddTransition("Staring", "look", true);
			animator.AddTransition("Staring", "no_look", false);
			// Layer 4 holds carry alone; layer 5 starts on on_bike.
			animator.AddState("carry", 1f, true, null, 4);
			animator.AddState("on_bike", 1f, true, null, 5);
			// Of its 3 s, the box is thrown at 1.5 s and the panda is on the bike at 2.8 s, then
			// on_bike plays. LeaveScenes.Map adds a card version with only the 2.8 s event.
			animator.AddState("LeavePostofficeInitial", 3f, false, "on_bike", 5).Event(1.5f, "OnThrowBoxOnBike").Event(2.8f, "OnPandaGotOnBike");
			SceneKit.Add<PandaAnimation>(model, "handLeft", parts[0], "handRight", parts[1], "anchorLeft", parts[2], "anchorRight", parts[3],
				"lookAnchor", parts[4], "fixView", parts[5], "boxTransform", parts[6], "lookSmooth", 2f);
		}

		/// The scooter: speed and steering on layer 0, the bump on layer 1, tricks on layer 3 (ending with trick_end).
		static void ScooterModel(Transform panda)
		{
			GameObject model = SceneKit.Object("ScooterModel", panda, new Vector3(0f, -0.5f, 0f));
			Transform body = SceneKit.Object("ScooterBody", model.transform).transform;
			Animator animator = model.AddComponent<Animator>();
			animator.AddState("drive", 1f, true);
			animator.AddState("no_bump", 1f, true, null, 1);
			animator.AddState("scooter_bump", 0.6f, false, "no_bump", 1);
			animator.AddTransition("Bump", "scooter_bump");
			// Layer 2 has no state here; the tricks are on layer 3.
			animator.AddState("no_trick", 1f, true, null, 3);
			animator.AddState("scooter_prepare", 0.3f, false, null, 3);
			for (int i = 1; i <= 3; i++) animator.AddState("scooter_trick_" + i, 0.8f, false, null, 3);
			animator.AddState("trick_end", 0.3f, false, "no_trick", 3);
			animator.AddTransition("PrepareToTrick", "scooter_prepare");
			for (int i = 1; i <= 3; i++) animator.AddTransition("DoTrick" + i, "scooter_trick_" + i);
			SceneKit.Add<ScooterAnimation>(model, "scooter", body);
		}

		/// A skid mark (a trail that fades) for each ground type the scooter skids on, kept as prefabs.
		static SkidMarkCreator SkidMarks(Transform panda)
		{
			// 0.7 behind the root at ground level, under the back wheel.
			GameObject go = SceneKit.Object("SkidMarkCreator", panda, new Vector3(0f, -0.5f, -0.7f));
			List<SkidMarkCreator.SkidmarkPrefabAttribute> prefabs = new List<SkidMarkCreator.SkidmarkPrefabAttribute>();
			foreach (GroundTypeEnum type in new[] { GroundTypeEnum.Grass, GroundTypeEnum.Dirt, GroundTypeEnum.Stone, GroundTypeEnum.Sand, GroundTypeEnum.Wood })
			{
				GameObject mark = new GameObject("Skidmark" + type);
				mark.AddComponent<TrailRenderer>();
				mark.AddComponent<Skidmark>();
				// One resource per type, named "map/SkidmarkGrass" through "map/SkidmarkWood".
				Engine.RegisterResource("map/Skidmark" + type, mark);
				prefabs.Add(new SkidMarkCreator.SkidmarkPrefabAttribute { type = type, prefab = mark });
			}
			return SceneKit.Add<SkidMarkCreator>(go, "skidmarkPrefabs", prefabs);
		}
	}
}
