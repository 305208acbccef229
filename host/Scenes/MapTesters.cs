using UnityEngine;

namespace Host.Scenes
{
	/// The map with the developers' testers dropped in ("maptesters"): the AnimationControllerTester drives the
	/// panda's animations from the keys (in LateUpdate, after the scooter physics sets them; L looks at the rock, U stops);
	/// the PhysicInfo label shows the scooter's physics; a TesterPanda (its own Animator: ride, idle_1, idle_2) carries
	/// the AnimationTester's setters and the AnimatorHelper (1 and 2 crossfade to idle_1 and idle_2, 3 moves it along
	/// the TestPath); the PathTester goes along the TestPath (x 4 to 7 beside the panda) once; the MagnitudeBox, held
	/// still in the scene, falls once its MagnitudeTest starts.
	public static class MapTesters
	{
		public static void Build()
		{
			// The map scene is built first because GameObject.Find below needs its "Panda" and
			// "Rock" objects to exist already.
			MapScene.Build();
			SceneKit.Add<AnimationControllerTester>(SceneKit.Object("AnimationControllerTester"), "controlsInLoop", LoopType.LateUpdate,
				"animationManager", GameObject.Find("Panda").GetComponent<PandaAnimationManager>(), "targetLook", GameObject.Find("Rock").transform);
			SceneKit.Object("PhysicInfo").AddComponent<PhysicInfoGUIDisplay>();

			// The path starts at (4, 0.5, 0), the PathTester's own position, so the tester begins
			// on it. The points follow Path's order: start, end control, start control, end.
			LeanTweenPath path = PostofficeScene.Path("TestPath", new Vector3(4f, 0.5f, 0f), new Vector3(6f, 0.5f, 1f), new Vector3(5f, 0.5f, 1f), new Vector3(7f, 0.5f, 0f));
			SceneKit.Add<testleantweenpath>(SceneKit.Object("PathTester", null, new Vector3(4f, 0.5f, 0f)), "leenTweenPath", path);

			// At x -4 the TesterPanda stands apart from the TestPath, which spans x 4 to 7, even
			// though key 3 moves it along that path.
			GameObject model = SceneKit.Object("TesterPanda", null, new Vector3(-4f, 0f, 0f));
			Animator animator = model.AddComponent<Animator>();
			animator.AddState("ride", 1f, true);
			animator.AddState("idle_1", 2f, false, "ride");
			animator.AddState("idle_2", 2.5f, false, "ride");
			SceneKit.Add<AnimationTester>(model, "animator", animator);
			SceneKit.Add<AnimatorHelper>(model, "animationCommandList", new[] {
				new AnimatorHelper.AnimationCommand { stateName = "idle_1", keyCodeToUse = KeyCode.Alpha1 },
				new AnimatorHelper.AnimationCommand { stateName = "idle_2", keyCodeToUse = KeyCode.Alpha2 } },
				"pathCommandList", new[] { new AnimatorHelper.PathCommand { movingObject = model, speed = 2f, path = path, keyCodeToUse = KeyCode.Alpha3 } });

			GameObject box = SceneKit.Object("MagnitudeBox", null, new Vector3(-5f, 4f, 3f));
			SceneKit.Box(box, Vector3.one);
			Rigidbody body = box.AddComponent<Rigidbody>();
			// Kinematic and without gravity, the box stays at height 4 until MagnitudeTest starts
			// it falling.
			body.isKinematic = true;
			body.useGravity = false;
			box.AddComponent<MagnitudeTest>();
		}
	}
}
