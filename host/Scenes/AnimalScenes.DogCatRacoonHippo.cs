using UnityEngine;

namespace Host.Scenes
{
	/// The additive scenes of the dog, the cat, the racoon and the hippo ("<animal>inmapscene"), loaded by their
	/// AnimalMapSceneLoader when the panda comes near: each animal with its states' cycle, its model and path
	/// animators (clip lengths, loops and the events the states wait for), its head and body turning to the panda,
	/// its props and sound dictionary, and its watch and mail zones.
	public static partial class AnimalScenes
	{
		/// The dog: stands idle, fetches its bone, goes to clean it, places it around three times, puts it back, goes back to idle.
		public static void Dog()
		{
			AnimalMapScene scene = AnimalSceneKit.Scene(AnimalType.Dog);
			Dog dog = AnimalSceneKit.Animal<Dog>(scene, AnimalType.Dog, Vector3.zero);
			AnimalSceneKit.Rig rig = AnimalSceneKit.ModelAndPath(dog);
			AnimalSceneKit.Loops(rig.model, 1f, "standidle", "walk", "standwave", "crouchWave");
			// Added on its own, not through Loops, because it carries DogCleaningSound at 0.5 s
			// into its 1.5 s length.
			rig.model.AddState("cleaning", 1.5f, true).Event(0.5f, "DogCleaningSound");
			AnimalSceneKit.Once(rig.model, 1f, "toCrouch", "OnToCrouchFinished", "holdingBone", "OnHoldingBoneFinished");
			// Path clips of 4 s, each followed by the event the states wait for. The three placing
			// legs end in OnPlaceBoneFinished, ...2 and ...3, one per leg, so a clip and its event
			// must be renamed together.
			AnimalSceneKit.Once(rig.path, 4f, "DogPathGotoBone", "OnGotoBoneFinished", "DogPathGotoCleaning", "OnGotoCleaningFinished",
				"DogPathPlaceBone", "OnPlaceBoneFinished", "DogPathPlaceBone2", "OnPlaceBoneFinished2", "DogPathPlaceBone3", "OnPlaceBoneFinished3",
				"DogPathPutBoneBack", "OnPutBoneBackFinished", "DogPathGotoIdle", "OnGotoIdleFinished");
			// A child of the head, so the bone attached here follows the head as it turns.
			Transform mouth = SceneKit.Object("DogMouth", rig.head.transform, new Vector3(0f, -0.2f, 0.3f)).transform;
			// On the dog's root, not the head, so the brush held here does not turn with the head.
			Transform paw = SceneKit.Object("DogPaw", dog.transform, new Vector3(0.3f, 0.2f, 0.5f)).transform;
			DogBone bone = SceneKit.Add<DogBone>(SceneKit.Object("DogBone", scene.transform, new Vector3(3f, 0f, 2f)));
			Transform brush = SceneKit.Object("DogBrush", scene.transform, new Vector3(-3f, 0f, 2f)).transform;
			// Each name must match a field on Dog.
			Set(dog, "dogModelAnimator", rig.model, "dogPathAnimator", rig.path, "headLookObject", rig.head, "bodyLookObject", rig.body,
				"dogBone", bone, "dogBoneAttachPoint", mouth);
			GameObject go = dog.gameObject;
			DogStateStandIdle idle = go.AddComponent<DogStateStandIdle>();
			// The array follows the summary's order: idle, fetch, clean, place, put back, back to
			// idle. Idle is given again after the array.
			AnimalSceneKit.Cycle(go.GetComponent<AnimalStateMachine>(), new AnimalState[] {
				idle, go.AddComponent<DogStateGotoBone>(), go.AddComponent<DogStateGotoCleaning>(),
				SceneKit.Add<DogStateCleaning>(go, "brush", brush, "brushAttachPoint", paw), go.AddComponent<DogStatePlaceBone>(),
				go.AddComponent<DogStatePutBoneBack>(), go.AddComponent<DogStateGotoIdle>() }, idle);
			AnimalSceneKit.Sounds(scene, AnimalType.Dog, "dogBrushingBone", "dogVoiceHuh");
		}

		/// The cat guards its cake: mouse 1 runs onto the table, the cat jumps up angry and chases it with its broom, catches
		/// its breath and walks back; mouse 2 comes out, the same on the right.
		public static void Cat()
		{
			AnimalMapScene scene = AnimalSceneKit.Scene(AnimalType.Cat);
			Cat cat = AnimalSceneKit.Animal<Cat>(scene, AnimalType.Cat, Vector3.zero);
			AnimalSceneKit.Rig rig = AnimalSceneKit.ModelAndPath(cat);
			// These names must match what the cat's states play, "standile" as spelled.
			AnimalSceneKit.Loops(rig.model, 1f, "standile", "wave", "run", "catchbreath");
			AnimalSceneKit.Once(rig.model, 1f, "angryjumpleft", "OnAngryJumpLeftFinished", "angryjumpright", "OnAngryJumpRightFinished",
				"hitmouse", "OnHitMouseFinished");
			// Its own entry, because the broom hit at 0.3 s comes before OnRunHitFinished at its 1
			// s end.
			rig.model.AddState("runhit", 1f).Event(0.3f, "PlayCatBroomHitSound").Event(1f, "OnAnimationSequenceEvent", "OnRunHitFinished");
			AnimalSceneKit.Once(rig.path, 3f, "CatChaseMouse1", "OnCatChaseMouse1Finished", "CatChaseLeftReturn", "OnCatChaseLeftReturnFinished",
				"CatChaseMouse2", "OnCatChaseMouse2Finished", "CatChaseMouse2Return", "OnCatChaseMouse2ReturnFinished");
			// Mouse1 is on the left (x -2) and Mouse2 on the right (x 2), matching the left and
			// right chases.
			Set(cat, "catModelAnimator", rig.model, "catPathAnimator", rig.path, "headLookObject", rig.head, "bodyLookObject", rig.body,
				"mouse1", Mouse(scene, "Mouse1", new Vector3(-2f, 1f, 1f)), "mouse2", Mouse(scene, "Mouse2", new Vector3(2f, 0f, 1f)),
				"catModel", SceneKit.Object("CatModel", cat.transform).transform);
			GameObject go = cat.gameObject;
			CatStateIdle idle = go.AddComponent<CatStateIdle>();
			CatStateIdleLeft idleLeft = go.AddComponent<CatStateIdleLeft>();
			// Both chases get the same 3 s catchBreathTime. Idle and idleLeft are both given after
			// the array.
			AnimalSceneKit.Cycle(go.GetComponent<AnimalStateMachine>(), new AnimalState[] { idle, SceneKit.Add<CatChaseLeftState>(go, "catchBreathTime", 3f),
				idleLeft, SceneKit.Add<CatChaseRightState>(go, "catchBreathTime", 3f) }, idle, idleLeft);
			AnimalSceneKit.Sounds(scene, AnimalType.Cat, "catYell", "catHittingBroom", "mouse");
		}

		/// A mouse: its model Animator on itself, its path Animator on its child "<name>Path".
		static EscapingMouse Mouse(AnimalMapScene scene, string name, Vector3 position)
		{
			GameObject mouse = SceneKit.Object(name, scene.transform, position);
			Animator model = AnimalSceneKit.Animator(mouse), path = AnimalSceneKit.Animator(SceneKit.Object(name + "Path", mouse.transform));
			AnimalSceneKit.Loops(model, 1f, "run", "idle");
			AnimalSceneKit.Once(model, 0.5f, "runToIdle", "OnRunToIdleFinished", "astonishedLookLeft", "OnAstonishedLookLeftFinished",
				"astonishedLookRight", "OnAstonishedLookRightFinished", "idleToRun", "OnIdleToRunFinished", "jumpOffTheTable", "OnJumpOffTableFinished");
			// Both mice get all four path clips, so one helper builds either mouse.
			AnimalSceneKit.Once(path, 2f, "Mouse1RunTable", "OnMouse1RunTableFinished", "Mouse2ComeOut", "OnMouse2ComeOutFinished",
				"Mouse1Escape", "OnMouse1EscapeFinished", "Mouse2Escape", "OnMouse2EscapeFinished");
			return SceneKit.Add<EscapingMouse>(mouse, "modelAnimator", model, "pathAnimator", path, "myTransform", mouse.transform);
		}

		/// The racoon idles at his fruit stall and walks round it in three legs, checking the fruit between them.
		public static void Racoon()
		{
			AnimalMapScene scene = AnimalSceneKit.Scene(AnimalType.Racoon);
			Racoon racoon = AnimalSceneKit.Animal<Racoon>(scene, AnimalType.Racoon, Vector3.zero);
			AnimalSceneKit.Rig rig = AnimalSceneKit.ModelAndPath(racoon);
			AnimalSceneKit.Loops(rig.model, 1f, "idle", "walk", "wave");
			AnimalSceneKit.Once(rig.model, 2f, "checkfruit", "OnCheckFruitFinished");
			AnimalSceneKit.Once(rig.path, 3f, "RacoonPathGoingCheckFruits1", "OnGoingCheckFruits1Finished",
				"RacoonPathGoingCheckFruits2", "OnGoingCheckFruits2Finished", "RacoonPathGoingCheckFruits3", "OnGoingCheckFruits3Finished");
			Set(racoon, "racoonModelAnimator", rig.model, "racoonPathAnimator", rig.path, "headLookObject", rig.head, "bodyLookObject", rig.body);
			RacoonStateIdle idle = racoon.gameObject.AddComponent<RacoonStateIdle>();
			AnimalSceneKit.Cycle(racoon.GetComponent<AnimalStateMachine>(), new AnimalState[] { idle, racoon.gameObject.AddComponent<RacoonStateCheckFruits>() }, idle);
			AnimalSceneKit.Sounds(scene, AnimalType.Racoon);
		}

		/// The hippo builds his house: walks to the ladder and climbs it, hammers, climbs down and walks to the cement mixer,
		/// shovels sand while the mixer turns, walks to the bricks and lays three of them.
		public static void Hippo()
		{
			AnimalMapScene scene = AnimalSceneKit.Scene(AnimalType.Hippo);
			Hippo hippo = AnimalSceneKit.Animal<Hippo>(scene, AnimalType.Hippo, Vector3.zero);
			AnimalSceneKit.Rig rig = AnimalSceneKit.ModelAndPath(hippo);
			AnimalSceneKit.Loops(rig.model, 1f, "walk", "idlewave", "upladder", "downladder", "shovelSand");
			rig.model.AddState("hammer", 1f, true).Event(0.5f, "PlayHammerSound");
			// The hammer and shovel clips swap their prop at 0.5 s, halfway, and send their end
			// event at 1 s.
			rig.model.AddState("takehammer", 1f).Event(0.5f, "TakeHammer").Event(1f, "OnAnimationSequenceEvent", "OnTakeHammerFinished");
			rig.model.AddState("hammer_put", 1f).Event(0.5f, "PutBackHammer").Event(1f, "OnAnimationSequenceEvent", "OnPutHammerFinished");
			rig.model.AddState("takeShovel", 1f).Event(0.5f, "TakeShovel").Event(1f, "OnAnimationSequenceEvent", "OnTakeShovelFinished");
			rig.model.AddState("putShovel", 1f).Event(0.5f, "PutShovelBack").Event(1f, "OnAnimationSequenceEvent", "OnPutShovelFinished");
			// Makes placeBrick_loop_01 to _03; "0" + i gives two digits only up to 9. Each 1.5 s
			// clip takes a brick at 0.3 s and places it at 1.2 s. All three send the same
			// OnPlaceBrickFinished at 1.5 s.
			for (int i = 1; i <= 3; i++)
				rig.model.AddState("placeBrick_loop_0" + i, 1.5f).Event(0.3f, "TakeBrick").Event(1.2f, "PlaceBrick").Event(1.5f, "OnAnimationSequenceEvent", "OnPlaceBrickFinished");
			AnimalSceneKit.Once(rig.path, 3f, "HippoPathGotoLadders", "OnGotoLadderFinished", "HippoPathUpLadder", "OnUpLadderFinished",
				"HippoPathDownLadder", "OnHippoPathDownLadderFinished", "HippoPathGotoShoveling", "OnHippoPathGotoShovelingFinished",
				"HippoPathGotoBricks", "OnHippoPathGotoBricksFinished");
			Set(hippo, "hippoModelAnimator", rig.model, "hippoPathAnimator", rig.path, "headLookObject", rig.head, "bodyLookObject", rig.body);
			// One hand point shared by the hammer, the shovel and the bricks.
			Transform hand = SceneKit.Object("HippoHand", hippo.transform, new Vector3(0.5f, 1f, 0.5f)).transform;
			GameObject shovel = SceneKit.Object("HippoShovel", scene.transform, new Vector3(-4f, 0f, 3f));
			// Three bricks stacked at x 4, heights 0, 0.2 and 0.4. Their wall places sit at x -1,
			// 0 and 1, height 0.5, z 6. Three also matches the three placeBrick clips.
			HippoHouseBrick[] bricks = new HippoHouseBrick[3];
			for (int i = 0; i < 3; i++)
				bricks[i] = SceneKit.Add<HippoHouseBrick>(SceneKit.Object("HippoBrick" + (i + 1), scene.transform, new Vector3(4f, 0.2f * i, 3f)),
					"placementPoint", SceneKit.Object("HippoWallPlace" + (i + 1), scene.transform, new Vector3(i - 1f, 0.5f, 6f)).transform);
			GameObject go = hippo.gameObject;
			HippoStateGotoLadders ladders = go.AddComponent<HippoStateGotoLadders>();
			// Only ladders is built beforehand because it is also given after the array; the rest
			// are added inline in cycle order.
			AnimalSceneKit.Cycle(go.GetComponent<AnimalStateMachine>(), new AnimalState[] { ladders,
				SceneKit.Add<HippoStateHammering>(go, "hammer", SceneKit.Add<HippoHammer>(SceneKit.Object("HippoHammer", scene.transform, new Vector3(-1f, 0f, 4f))),
					"hippoHammerPoint", hand),
				go.AddComponent<HippoStateGoingShoveling>(),
				SceneKit.Add<HippoStateShoveling>(go, "hippoShovel", SceneKit.Add<HippoShovel>(shovel, "sandAttachPoint", shovel.transform,
					"sandParticle", SceneKit.Object("HippoSand", shovel.transform).AddComponent<ParticleSystem>()), "hippoHand", hand,
					"cementBlenderBody", SceneKit.Object("CementBlenderBody", scene.transform, new Vector3(-4f, 1f, 5f))),
				go.AddComponent<HippoStateGotoBricks>(), SceneKit.Add<HippoStateLayBricks>(go, "hippoHand", hand, "bricks", bricks) }, ladders);
			AnimalSceneKit.Sounds(scene, AnimalType.Hippo, "hit_nail", "cement_rotating");
		}

		/// <summary>
		/// Pairs of field name and value. A trailing name with no value is skipped, and a name that
		/// is not a string throws InvalidCastException.
		/// </summary>
		static void Set(object target, params object[] fields)
		{
			for (int i = 0; i + 1 < fields.Length; i += 2) SceneKit.Set(target, (string)fields[i], fields[i + 1]);
		}
	}
}
