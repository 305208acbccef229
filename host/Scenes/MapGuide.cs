using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	/// The guides of the map: the walkable ground of its NavMesh (the panda's own NavMeshObstacle carves while the
	/// squirrel runs off after a cinematic), the squirrel (GuideManager, GuideControl and its NavMeshAgent) that a head
	/// button of the HUD sends toward an animal, and the guide of the alternative FSM ("Guide": GuideBehaviour, GuideFSM)
	/// that GuideTo sends. Both wait out of sight until called, on the layer that touches pass through.
	public static class MapGuide
	{
		public static void Build()
		{
			// A flat ground from x -100 to 1000 and z -150 to 250, walkable under each of the four
			// names. The squirrel and the guide start at x -300, outside it.
			Bounds ground = new Bounds(new Vector3(450f, 0f, 50f), new Vector3(1100f, 0f, 400f));
			foreach (string layer in new[] { "Guide", "Squirrel", "Default", "Grass" }) NavMesh.AddWalkableArea(ground, layer);
			SceneKit.SoundSet("SquirrelInMapSounds", "SquirrelInMapSounds", true, 1f, "squirrelJump");
			Squirrel();
			Guide();
		}

		static void Squirrel()
		{
			GameObject squirrel = SceneKit.Object("Squirrel", null, new Vector3(-300f, 0f, 0f));
			GameObject model = SceneKit.Object("SquirrelModel", squirrel.transform);
			Animator animator = Animator(model, "EmptyState");
			animator.AddState("lookme", 1f, true);
			animator.AddTransition("IsWaving", "lookme", true);
			// Only lookme goes back to EmptyState when IsWaving turns false.
			animator.AddTransition("IsWaving", "EmptyState", false, "lookme");
			animator.AddState("lookAround", 2f, false, "EmptyState");
			animator.AddTransition("IsLookingAround", "lookAround", true);
			// Kinematic, so forces and collisions don't push the squirrel; its NavMeshAgent moves
			// it.
			Rigidbody body = SceneKit.Add<Rigidbody>(squirrel, "isKinematic", true);
			SceneKit.Add<NavMeshAgent>(squirrel, "speed", 8f, "angularSpeed", 720f);
			SceneKit.Add<GuideManager>(squirrel, "myAnimator", animator, "modelTransform", model.transform, "myRigidbody", body,
				"myCollider", SceneKit.Sphere(squirrel, 1f, true), "vehicleCollider", SceneKit.Box(model, new Vector3(1f, 1f, 1.5f)),
				"minDistanceForReachedDestination", 12f, "minDistanceBetweenSquirrelAndPanda", 6f, "posCorrectionForReachedPath", 1f);
			squirrel.AddComponent<GuideControl>();
			// Root and model share the zone layer, so touches pass both.
			squirrel.layer = model.layer = MapScene.ZoneLayer;
		}

		static void Guide()
		{
			GameObject guide = SceneKit.Object("Guide", null, new Vector3(-300f, 0f, -50f));
			Animator animator = Animator(guide, "idle");
			// Two states, "entice 1" and "entice 2", each 2 s; OnEnticeComplete fires at the end,
			// then idle plays.
			for (int i = 1; i <= 2; i++) animator.AddState("entice " + i, 2f, false, "idle").Event(2f, "OnEnticeComplete");
			SceneKit.Add<Rigidbody>(guide, "isKinematic", true);
			SceneKit.Sphere(guide, 4f, true);
			guide.layer = MapScene.ZoneLayer;
			SceneKit.Add<NavMeshAgent>(guide, "speed", 10f, "angularSpeed", 720f);
			List<Transform> escapes = new List<Transform>();
			// Escape points: near the west side, on the ground's east edge (x = 1000), and to the
			// north.
			foreach (Vector3 place in new[] { new Vector3(-40f, 0f, -40f), new Vector3(1000f, 0f, -40f), new Vector3(450f, 0f, 140f) })
				escapes.Add(SceneKit.Object("GuideEscape", null, place).AddComponent<MeshRenderer>().transform);
			// The detectors sit 1 m ahead of and 1 m behind the guide.
			SceneKit.Add<GuideBehaviour>(guide, "animator", animator, "escapes", escapes, "fsm", guide.AddComponent<GuideFSM>(),
				"forewardDetector", SceneKit.Object("GuideForeward", guide.transform, new Vector3(0f, 0f, 1f)).AddComponent<ObjectVisibilityDetector>(),
				"backwardDetector", SceneKit.Object("GuideBackward", guide.transform, new Vector3(0f, 0f, -1f)).AddComponent<ObjectVisibilityDetector>());
		}

		/// An animator with its idle state and "run" while IsRunning.
		static Animator Animator(GameObject go, string idle)
		{
			Animator animator = go.AddComponent<Animator>();
			animator.AddState(idle, 1f, true);
			animator.AddState("run", 0.5f, true);
			// IsRunning true enters run; false leaves run for the idle state.
			animator.AddTransition("IsRunning", "run", true);
			animator.AddTransition("IsRunning", idle, false, "run");
			return animator;
		}
	}
}
