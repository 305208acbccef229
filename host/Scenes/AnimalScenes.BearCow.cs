using UnityEngine;

namespace Host.Scenes
{
	/// The additive scenes of the bear ("bearinmapscene") and of the cow teacher's playground ("cowinmapscene"). Each
	/// is authored where its loader stands on the map (MapScene.AnimalPlace), as the states keep world points they
	/// read in Awake. Animators hold the clips the states play, with the events the clips send.
	public static partial class AnimalScenes
	{
		/// The bear (its model Animator on the bear itself, where the states take its clip events), the snow pile
		/// with the shovel, the tree with the bird's nest: shovelling, walking to the bird, singing with it, back.
		public static void Bear()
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

		/// The cow teacher's playground: the cow (the first machine: spinning the baby monkey, playing catch with him),
		/// the ball, and the baby cat and baby hippo (the second machine: swing and slide, then the seesaw). Each
		/// character has a root Animator (its walks) and a model Animator on a child (its moves).
		public static void Cow()
		{
			AnimalMapScene scene = Place(AnimalSceneKit.Scene(AnimalType.Cow), AnimalType.Cow);
			Cow cow = AnimalSceneKit.Animal<Cow>(scene, AnimalType.Cow, Vector3.zero);
			Animator cowRoot = Character(cow.gameObject, "Empty State", "Walk", "StandIdle");
			Clip(cowRoot, "WalkToSpin", 2f, "OnWalkToSpinFinished");
			Clip(cowRoot, "WalkToBallInitialPosition", 1f, "OnWalkToBallInitialPositionFinished");
			Clip(cowRoot, "WalkToBall", 2f, "OnWalkToBallFinished", 1f, "OnReadyToPickUpBall");
			Transform cowBody = SceneKit.Object("CowBody", cow.transform).transform; // turned to face the panda once built
			Animator cowModel = Character(SceneKit.Object("CowModel", cowBody), "Empty State", "Walk", "StandIdle");
			Clip(cowModel, "SpinStart", 0.5f, "OnSpinStartFinished");
			Clip(cowModel, "Spin", 1f, "OnSpinFinished");
			Clip(cowModel, "SpinEnd", 0.5f, "OnSpinEndFinished", 0.4f, "OnCowReleaseMonkey");
			Clip(cowModel, "PickUpBall", 1f, "OnPickUpBallFinished", 0.5f, "OnTakeBall");
			Clip(cowModel, "Throwing", 1f, "OnThrowingFinished", 0.5f, "OnBallRelease");
			Clip(cowModel, "Catch", 0.6f, "OnCatchFinished", 0.25f, "OnCowReceiveBall");
			Clip(cowModel, "Wave", 2f, null, 2f, "OnWaveFinished");
			AnimalSceneKit.Look(cow.gameObject, cowBody, 180f);
			AnimalSceneKit.Look(cowModel.gameObject, SceneKit.Object("CowHead", cowModel.transform, new Vector3(0f, 1.5f, 0.5f)).transform);

			BallThrower ball = SceneKit.Add<BallThrower>(SceneKit.Object("Ball", scene.transform, new Vector3(1f, 0.15f, -1f)), "time", 1f, "rotate", false);
			GameObject monkey = SceneKit.Object("BabyMonkey", scene.transform, new Vector3(4f, 0f, 0f));
			Animator monkeyRoot = Character(monkey, "EmptyState", "WalkToSpinInitialPosition");
			Clip(monkeyRoot, "WalkToSpin", 1.5f, "OnWalkToSpinFinished", 1.5f, "OnReadyToStartSpin");
			Clip(monkeyRoot, "WalkToPlayBall", 1.5f, "OnWalkToPlayBallFinished");
			Animator monkeyModel = Character(SceneKit.Object("MonkeyModel", monkey.transform), "EmptyState", "Idle", "Walk");
			Clip(monkeyModel, "SpinningStart", 0.5f, "OnSpinningStartFinished");
			Clip(monkeyModel, "Spinning", 1f, "OnSpinningFinished");
			Clip(monkeyModel, "SpinningEnd", 0.5f, "OnSpinningEndFinished");
			Clip(monkeyModel, "Catch", 0.8f, "OnCatchFinished", 0.7f, "OnMonkeyReceiveBall");
			Clip(monkeyModel, "Throwing", 1f, "OnThrowingFinished", 0.5f, "OnBallRelease");
			BabyMonkey babyMonkey = SceneKit.Add<BabyMonkey>(monkey, "modelAnimator", monkeyModel, "ball", ball,
				"monkeyHand", SceneKit.Object("MonkeyHand", monkeyModel.transform, new Vector3(0f, 1f, 0f)).transform,
				"ballTarget", SceneKit.Object("MonkeyBallTarget", monkey.transform, new Vector3(0f, 1f, 0f)).transform);
			CowTeacher teacher = SceneKit.Add<CowTeacher>(cow.gameObject, "modelAnimator", cowModel, "ball", ball, "babyMonkey", babyMonkey,
				"monkeyEndSpinPosition", SceneKit.Object("MonkeyEndSpinPosition", scene.transform, new Vector3(4f, 0f, 0f)).transform,
				"holdMonkeyPoint", SceneKit.Object("HoldMonkeyPoint", cowModel.transform, new Vector3(0f, 1f, 1f)).transform,
				"cowBallHold", SceneKit.Object("CowBallHold", cowModel.transform, new Vector3(0f, 1.2f, 0.5f)).transform,
				"ballTarget", SceneKit.Object("CowBallTarget", cow.transform, new Vector3(0f, 1.2f, -0.5f)).transform);
			babyMonkey.cowTeacher = teacher;
			cowBody.localRotation = Quaternion.Euler(0f, 180f, 0f);

			GameObject playground = SceneKit.Object("HippoCat", scene.transform, new Vector3(-8f, 0f, 0f));
			AnimalStateMachine hippoCatMachine = SceneKit.Add<AnimalStateMachine>(playground, "animalType", AnimalType.Cow, "animalStatesForStart", new System.Collections.Generic.List<AnimalState>());
			scene.animalStateMachineList.Add(hippoCatMachine);
			Swing swing = SceneKit.Add<Swing>(SceneKit.Object("Swing", playground.transform, new Vector3(2f, 0f, 3f)));
			swing.catPoint = SceneKit.Object("SwingCatPoint", swing.transform, new Vector3(0f, 0.5f, 0f)).transform;
			Animator swingAnimator = Character(swing.gameObject, "Empty State", "Swinging");
			Clip(swingAnimator, "WalkToSwing", 1f, null, 0.9f, "OnSwingSoundStart", 1f, "OnClimbedOnSwing");
			Clip(swingAnimator, "SwingStop", 1f, null, 1f, "OnStoppedSwinging");
			Clip(swingAnimator, "JumpOffSwing", 1f, null, 1f, "OnGotOff");
			Slide slide = SceneKit.Add<Slide>(SceneKit.Object("Slide", playground.transform, new Vector3(2f, 0f, -3f)));
			slide.pathPoint = SceneKit.Object("SlidePathPoint", slide.transform, new Vector3(0f, 1f, 0f)).transform;
			Character(slide.gameObject, "WaitForHippo").AddState("HippoMoveAroundSlide", 4.5f, true)
				.Event(1.5f, "OnReadyToSlide").Event(2.5f, "OnSlideFinished").Event(4f, "OnReadyToClimb");
			Seesaw seesaw = SceneKit.Add<Seesaw>(SceneKit.Object("Seesaw", playground.transform, new Vector3(-2f, 0f, 0f)));
			seesaw.catPoint = SceneKit.Object("SeesawCatPoint", seesaw.transform, new Vector3(-1.5f, 0.5f, 0f)).transform;
			seesaw.hippoPoint = SceneKit.Object("SeesawHippoPoint", seesaw.transform, new Vector3(1.5f, 0.5f, 0f)).transform;
			Animator seesawAnimator = Character(seesaw.gameObject, "EmptyState");
			Clip(seesawAnimator, "CatUp", 1f, null, 1f, "OnCatUpFinished");
			Clip(seesawAnimator, "HippoUp", 1f, null, 1f, "OnHippoUpFinished");
			Clip(seesawAnimator, "Seesawing", 2f, null, 0.5f, "OnCatGoingUp", 1.5f, "OnHippoGoingUp", 2f, "OnSeesawingFinished");
			Clip(seesawAnimator, "HippoOff", 1f, null, 1f, "OnHippoOffFinished");
			Clip(seesawAnimator, "CatOff", 1f, null, 1f, "OnCatOffFinished");

			GameObject cat = SceneKit.Object("BabyCat", playground.transform, new Vector3(0f, 0f, 2f));
			Animator catModel = Character(SceneKit.Object("CatModel", cat.transform), "Empty State", "Walking", "WalkToSwing", "Swinging", "SwingStop", "JumpOffSwing", "ClimbSeesaw", "Seesawing", "OffSeesaw");
			GameObject hippo = SceneKit.Object("BabyHippo", playground.transform, new Vector3(0f, 0f, -2f));
			Animator hippoModel = Character(SceneKit.Object("HippoModel", hippo.transform), "Empty State", "Walking", "Climb", "Slide", "Idle", "OnSeesaw", "Seesawing", "Offseesaw");
			Clip(hippoModel, "ShowSeesaw", 1f, "OnShowSeesawFinished");
			foreach (GameObject kid in new[] { cat, hippo })
			{
				Animator root = Character(kid, "Empty State", "WalkingToSeesawInitialPosition", "SeesawOriginalPosition");
				Clip(root, "WalkingToSeesaw", 2f, "OnWalkingToSeesawFinished");
				Clip(root, kid == cat ? "WalkingToSwingRoot" : "WalkingToSlideRoot", 2f, kid == cat ? "OnWalkingToSwingRootFinished" : "OnWalkingToSlideRootFinished");
			}
			AnimalSceneKit.Look(hippo, SceneKit.Object("HippoHead", hippoModel.transform, new Vector3(0f, 1f, 0.3f)).transform, 180f);
			BabyCat babyCat = SceneKit.Add<BabyCat>(cat, "modelAnimator", catModel, "swing", swing, "seesaw", seesaw);
			BabyHippo babyHippo = SceneKit.Add<BabyHippo>(hippo, "modelAnimator", hippoModel, "slide", slide, "babyCat", babyCat, "seesaw", seesaw,
				"catHead", SceneKit.Object("CatHead", catModel.transform, new Vector3(0f, 0.8f, 0.3f)).transform);
			babyCat.babyHippo = babyHippo;

			AnimalState spinning = SceneKit.Add<CowMonkeySpinningState>(cow.gameObject, "cowTeacher", teacher, "babyMonkey", babyMonkey, "hippoCatStateMachine", hippoCatMachine);
			AnimalState playBall = SceneKit.Add<CowMonkeyPlayBallState>(cow.gameObject, "cowTeacher", teacher, "babyMonkey", babyMonkey, "hippoCatStateMachine", hippoCatMachine);
			AnimalSceneKit.Cycle(cow.GetComponent<AnimalStateMachine>(), new[] { spinning, playBall }, spinning);
			AnimalState swingSlide = SceneKit.Add<CatSwingHippoSlideState>(playground, "babyHippo", babyHippo, "babyCat", babyCat);
			AnimalState seesawing = SceneKit.Add<CatHippoDoubleSwingState>(playground, "babyHippo", babyHippo, "babyCat", babyCat);
			AnimalSceneKit.Cycle(hippoCatMachine, new[] { swingSlide, seesawing }, swingSlide);
			AnimalSceneKit.Sounds(scene, AnimalType.Cow, "monkeyRotating", "hippoLaughing", "swing", "catLaughing", "hippoCallCat", "hippoup", "catup", "catDownVoice");
		}

		/// An Animator on a character (its AnimationSequence is added by the character) with states it only
		/// plays or loops: the first is where it starts.
		static Animator Character(GameObject go, params string[] states)
		{
			Animator animator = go.AddComponent<Animator>();
			foreach (string state in states) animator.AddState(state, 1f, true);
			return animator;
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
