using UnityEngine;

namespace Host.Scenes
{
	/// The additive scenes of the bear ("bearinmapscene") and of the cow teacher's playground ("cowinmapscene"). Each
	/// is authored where its loader stands on the map (MapScene.AnimalPlace), as the states keep world points they
	/// read in Awake. Animators hold the clips the states play, with the events the clips send.
	public static class AnimalScenes3
	{
		/// The bear (its model Animator on the bear itself, where the states take its clip events), the snow pile
		/// with the shovel, the tree with the bird's nest: shovelling, walking to the bird, singing with it, back.
		public static void BuildBear()
		{
			AnimalMapScene scene = Place(AnimalSceneKit.Scene(AnimalType.Bear), AnimalType.Bear);
			Bear bear = AnimalSceneKit.Animal<Bear>(scene, AnimalType.Bear, new Vector3(3f, 0f, 0f));
			GameObject go = bear.gameObject;
			Animator model = bear.modelAnimator = go.AddComponent<Animator>();
			model.AddState("EmptyState", 0.1f);
			model.AddState("BearStepping", 1f, true);
			model.AddState("BearWalk", 1f, true);
			model.AddState("BearRotateWithBird", 1f, true);
			Clip(model, "BearPickUpShovel", 1.5f, "OnBearPickUpShovelFinished", 0.7f, "BearTookShovel");
			foreach (string side in new[] { "Left", "Right" })
				Clip(model, "BearShovelSnow" + side, 2f, "OnBearShovelSnow" + side + "Finished", 0.6f, "OnShovelInsideSnow", 1.2f, "OnShovelThrow", 1.2f, "BearShovelingSound");
			Clip(model, "BearShovelPutDown", 1f, "OnBearShovelDownFinished", 0.6f, "LetShovelAlone");
			Clip(model, "BearShovelingStretch", 2f, "OnBearShovelingStretchFinished");
			Clip(model, "BearShovelWave", 2f, "OnBearShovelWaveFinished", 2f, "WaveFinished");
			Clip(model, "BearHoldOutHand", 1f, "OnBearHoldOutHandFinished");
			Clip(model, "BearWaitBird", 1.5f, "OnBearWaitBirdFinished");
			Clip(model, "BearWhistlingOne", 3f, "OnBearWhistlingOneFinished", 0.5f, "PlaySingingSounds");
			Clip(model, "BearWhistlingTwo", 3f, "OnBearWhistlingTwoFinished", 0.3f, "BirdJump", 0.5f, "PlaySingingSounds", 2f, "SmoothAnimationFinished");
			Clip(model, "BearBirdBackToTree", 2f, "OnBearBirdBackToTreeFinished");
			Clip(model, "BearBirdWave", 2f, null, 2f, "WaveFinished");
			Transform hand = SceneKit.Object("BearHand", go.transform, new Vector3(0.6f, 1.2f, 0.5f)).transform;
			GameObject shovel = SceneKit.Object("Shovel", hand, new Vector3(0f, -0.4f, 0.3f));

			GameObject pile = SceneKit.Object("SnowPile", scene.transform, new Vector3(-4f, 0f, -1.5f));
			BearShovelSnowManager snow = SceneKit.Add<BearShovelSnowManager>(pile, "scaleTime", 0.5f);
			ParticleSystem particles = SceneKit.Add<ParticleSystem>(SceneKit.Object("SnowParticles", pile.transform), "enableEmission", false);
			Transform shovelPlace = SceneKit.Object("ShovelingPlace", scene.transform, new Vector3(-4f, 0f, 0f)).transform;

			GameObject nest = SceneKit.Object("Nest", scene.transform, new Vector3(4f, 2.5f, -1f));
			GameObject bird = SceneKit.Object("Bird", nest.transform);
			Animator birdAnimator = bird.AddComponent<Animator>();
			birdAnimator.AddState("idle", 1f, true);
			birdAnimator.AddState("BirdFly", 1f, true);
			birdAnimator.AddState("holdBirdA", 1f, false, "idle");
			birdAnimator.AddState("BirdWave", 2f, false, "idle");
			GameObject birdModel = SceneKit.Object("BirdModel", bird.transform);
			BearBirdAnimManager birdManager = SceneKit.Add<BearBirdAnimManager>(bird, "myAnimator", birdAnimator, "birdObject", birdModel,
				"rendererToKeepInMind", birdModel.AddComponent<MeshRenderer>());

			BearStateGoingShoveling goingShoveling = SceneKit.Add<BearStateGoingShoveling>(go, "modelAnimator", model, "bearGameObject", go,
				"leanTweanPath", AnimalSceneKit.Path(scene, "BearPathGoingShoveling", new Vector3(3f, 0f, 0f), new Vector3(-3f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(-4f, 0f, 0f)),
				"leanTweenRotationSpeed", 180f, "leanTweenDuration", 4f, "body", go);
			BearStateShovelingSnow shoveling = SceneKit.Add<BearStateShovelingSnow>(go, "modelAnimator", model, "bearHand", hand, "shovel", shovel,
				"maximumNumberOfShovels", 3f, "shovelSnowManager", snow, "snowParticleSystem", particles, "bearTransform", go.transform,
				"pandaWaveRotSpeed", 180f, "snowTransform", pile.transform, "basicPosForShoveling", shovelPlace);
			BearStateGoingPlayBird goingBird = SceneKit.Add<BearStateGoingPlayBird>(go, "modelAnimator", model, "bearHandForBird", hand,
				"birdAnimationManager", birdManager, "leanTweanPath", AnimalSceneKit.Path(scene, "BearPathGoingPlayBird", new Vector3(-3f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(-2f, 0f, 0f), new Vector3(3f, 0f, 0f)),
				"bearGameObject", go, "leanTweenRotationSpeed", 180f, "leanTweenDuration", 4f, "body", go, "bearTransform", go.transform);
			BearStatePlayWithBird playWithBird = SceneKit.Add<BearStatePlayWithBird>(go, "modelAnimator", model, "birdAnimationManager", birdManager,
				"maximumNumberOfAnimations", 3f, "bodyToRotate", go.transform, "rotationSpeed", 180f, "bearTransform", go.transform, "rotationTransformForBird", hand);
			AnimalSceneKit.Cycle(go.GetComponent<AnimalStateMachine>(), new AnimalState[] { goingShoveling, shoveling, goingBird, playWithBird }, goingShoveling);
			AnimalSceneKit.Sounds(scene, AnimalType.Bear, "bearShoveling", "bearVoiceSing", "bearBirdSing");
		}

		/// The scene root where the animal's loader stands.
		static AnimalMapScene Place(AnimalMapScene scene, AnimalType animalType)
		{
			scene.transform.position = MapScene.AnimalPlace(animalType);
			return scene;
		}

		/// A clip played once: its length, the AnimationSequence's end event at its end (when given), and its events
		/// (pairs of time and method).
		static AnimatorStateEntry Clip(Animator animator, string clip, float length, string endEvent, params object[] events)
		{
			AnimatorStateEntry state = animator.AddState(clip, length);
			for (int i = 0; i + 1 < events.Length; i += 2) state.Event((float)events[i], (string)events[i + 1]);
			return endEvent == null ? state : state.Event(length, "OnAnimationSequenceEvent", endEvent);
		}
	}
}
