/*
 * Builds the map scenes of the pig (with its yard ducks), the elephant, the monkey and the sheep
 * in code. Each public method places a scene root with At and registers the scene's sound names.
 * It then creates the animal and fills its animators with named states whose events drive the
 * state components, and passes props and timings to those components by field name through
 * SceneKit. Last, it hands the states to AnimalSceneKit.Cycle with a start state. Once and Clips
 * add the timed clip states, Empty adds a zero-length state, and YardWayPoints, WayPoints and
 * YardDuck build the pen, its way points and three ducks that share the pig's door.
 */
using UnityEngine;

namespace Host.Scenes
{
	/// The additive scenes of the pig and its yard ducks, the elephant, the monkey and the sheep ("<animal>inmapscene"),
	/// laid out where their loader stands on the map (as the scenes were made), each with its animal, states and their
	/// cycle, the animators' clip tables with the events the states wait for, props and sound dictionary.
	public static partial class AnimalScenes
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
			// The gate's open pose is a sibling transform turned −100° about Y; DuckDoor gets both
			// the gate and this pose.
			open.localRotation = Quaternion.Euler(0f, -100f, 0f);
			DuckDoor door = SceneKit.Add<DuckDoor>(doorGo, "door", gate, "doorOpenRotation", open);

			// seat and atDoor are the ends both paths share: the push path runs from seat to
			// atDoor and the back path from atDoor to seat, and the pig is spawned at seat, so
			// each path starts where the pig stands.
			Vector3 seat = new Vector3(-7f, 0f, -2f), atDoor = new Vector3(-0.8f, 0f, 2.2f);
			Transform sit = SceneKit.Object("PigSitPosition", scene.transform, seat).transform;
			LeanTweenPath push = AnimalSceneKit.Path(scene, "PigPushPath", seat, new Vector3(-2f, 0f, 0.5f), new Vector3(-5f, 0f, -0.5f), atDoor);
			LeanTweenPath back = AnimalSceneKit.Path(scene, "PigBackPath", atDoor, new Vector3(-5f, 0f, -2.5f), new Vector3(-2f, 0f, -0.5f), seat);
			Pig pig = AnimalSceneKit.Animal<Pig>(scene, AnimalType.Pig, seat);
			GameObject model = SceneKit.Object("PigModel", pig.transform);
			Animator pigAnimator = pig.gameObject.AddComponent<Animator>();
			// Triples of clip, length and end event; here the event is sent under its own name,
			// unlike Once's OnAnimationSequenceEvent. WalkHoldDoor passes null, so it has no end
			// event, and both game-boy clips send the same OnPlayGameBoyFinish.
			Clips(pigAnimator, "PickUpGameBoy", 1.5f, "OnPickUpGameBoyFinish", "PlayGameBoy1", 2f, "OnPlayGameBoyFinish", "PlayGameBoy2", 2f, "OnPlayGameBoyFinish",
				"JumpUpAngry", 1.2f, "OnSurpriseFinish", "WalkHoldDoor", 1f, null, "ToSit", 1f, "OnSitDown", "StandWave", 2f, "OnWaveFinish");
			// Walk is the one pig state added with true, and it has no event.
			pigAnimator.AddState("Walk", 1f, true);
			GameObject gameBoyGo = SceneKit.Object("GameBoy", model.transform, new Vector3(0f, 0.5f, 0.4f));
			Animator gameBoy = gameBoyGo.AddComponent<Animator>();
			// The game boy's clips carry no events, and their lengths match the pig clips they go
			// with (PickUp 1.5 s like PickUpGameBoy, Play1 and Play2 2 s like PlayGameBoy1 and 2).
			Clips(gameBoy, "OnGround", 1f, null, "PickUp", 1.5f, null, "Play1", 2f, null, "Play2", 2f, null, "Fall", 1f, null);
			SceneKit.Set(pig, "pigAnimator", pigAnimator);
			SceneKit.Set(pig, "gameBoyAnimator", gameBoy);
			SceneKit.Set(pig, "pigLookObject", AnimalSceneKit.Look(pig.gameObject, model.transform));
			SceneKit.Set(pig, "model", model);
			SceneKit.Sphere(pig.gameObject, 0.8f);
			// Kinematic, so physics never moves the pig while the body still takes part in
			// collider contacts.
			pig.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			// Random ranges in seconds; each pair keeps min ≤ max (door 4–6, surprise 5–6).
			AnimalState play = SceneKit.Add<PigStatePlayGame>(pig.gameObject, "minOpenDoorTime", 4f, "maxOpenDoorTime", 6f, "door", door, "sitPosition", sit, "minSurpriseTime", 5f, "maxSurpriseTime", 6f);
			AnimalState pushState = SceneKit.Add<PigStatePushDuck>(pig.gameObject, "door", door, "path", push, "pushDuckTime", 5f);
			AnimalState backState = SceneKit.Add<PigStateWalkBack>(pig.gameObject, "sitPosition", sit, "backPath", back, "backTime", 4f);
			// The pig's cycle is play, then push, then walk back, starting from play.
			AnimalSceneKit.Cycle(pig.GetComponent<AnimalStateMachine>(), new[] { play, pushState, backState }, play);

			// The way points are built before the ducks because each duck takes the manager, and
			// all three share the one door.
			DuckWayPointManager points = YardWayPoints(scene);
			Vector3[] homes = { new Vector3(-1.5f, 0f, 5f), new Vector3(1.5f, 0f, 5f), new Vector3(0f, 0f, 7.5f) };
			// Names Duck1 to Duck3. The first two homes sit on the inside points at (±1.5, 0, 5),
			// and the third sits between the back pair at z 7.5.
			for (int i = 0; i < homes.Length; i++) YardDuck(scene, "Duck" + (i + 1), homes[i], points, door);
		}

		/// The elephant works out: lifts dumbbells lying down, rests (drinks or wipes his face), skips rope, sweating;
		/// he walks between his spots along his path animator's clips, and waves on the way.
		public static void Elephant()
		{
			AnimalMapScene scene = At(AnimalType.Elephant);
			AnimalSceneKit.Sounds(scene, AnimalType.Elephant, "elephantVoiceHello", "elephantVoiceLifting", "elephantDrink", "skipping", "elephantVoiceSkipping");
			Elephant elephant = AnimalSceneKit.Animal<Elephant>(scene, AnimalType.Elephant, Vector3.zero);
			Animator path = AnimalSceneKit.Animator(elephant.gameObject);
			// Path clips are named from spot to spot, all 3 s long, each ending with
			// OnAnimationSequenceEvent "On<clip>Finished", e.g. "OnLiftToRestFinished".
			Once(path, 3f, "LiftToWipeFace", "LiftToRest", "RestToSkipping", "RestToLift", "WipeFaceToLift", "SkippingToRest");
			// The model animator sits on the child ElephantModel, and Empty adds its zero-length
			// state before any clip.
			Animator model = Empty(AnimalSceneKit.Animator(SceneKit.Object("ElephantModel", elephant.transform)));
			Once(model, 1f, "laydown", "getup");
			// Once returns the entry it added last, so Event adds a mid-clip event to it:
			// AttachBellToHand fires at 1 s of the 1.5 s pickUpDumbbell, before its end event at
			// 1.5 s.
			Once(model, 1.5f, "pickUpDumbbell").Event(1f, "AttachBellToHand");
			Once(model, 1.5f, "putDownDumbbell").Event(0.5f, "DetachBell");
			Once(model, 1f, "pickUpDrink").Event(0.5f, "AttachBottle");
			Once(model, 1f, "putDownDrink").Event(0.5f, "DetachBottle");
			Once(model, 1f, "pickUpTowel").Event(0.5f, "AttachTowel");
			Once(model, 1f, "putDownTowel").Event(0.5f, "DetachTowel");
			Once(model, 1f, "pickUpRope").Event(0.5f, "AttachRope");
			Once(model, 1f, "putDownRope").Event(0.5f, "DetachRope");
			AnimalSceneKit.Loops(model, 1f, "liftings", "walk", "Drink", "useTowel", "wave");
			// skipping repeats every 0.8 s, with OnSkipping at its midpoint, 0.4 s.
			model.AddState("skipping", 0.8f, true).Event(0.4f, "OnSkipping");
			Transform body = model.transform;
			Transform head = SceneKit.Object("ElephantHead", body, new Vector3(0f, 2.5f, 1f)).transform;
			Transform hand1 = SceneKit.Object("ElephantHand1", body, new Vector3(-1f, 1.5f, 0.8f)).transform;
			Transform hand2 = SceneKit.Object("ElephantHand2", body, new Vector3(1f, 1.5f, 0.8f)).transform;
			GameObject sweat = SceneKit.Object("Sweat", elephant.transform);
			// Both sweat particle systems start with emission off.
			foreach (string particles in new[] { "StandParticle", "LayDownParticle" }) SceneKit.Object(particles, sweat.transform).AddComponent<ParticleSystem>().enableEmission = false;
			SceneKit.Set(elephant, "modelAnimator", model);
			SceneKit.Set(elephant, "sweatController", sweat.AddComponent<SweatController>());
			SceneKit.Set(elephant, "lookObjectBody", AnimalSceneKit.Look(body.gameObject, body, 180f));
			SceneKit.Set(elephant, "lookObjectHead", AnimalSceneKit.Look(head.gameObject, head));

			Transform towel = SceneKit.Object("Towel", scene.transform, new Vector3(2f, 0.8f, -1f)).transform;
			// The towel's states use the same names and 1 s length as the model's towel clips.
			Animator towelAnimator = Empty(AnimalSceneKit.Animator(towel.gameObject));
			Once(towelAnimator, 1f, "pickUpTowel", "putDownTowel");
			towelAnimator.AddState("useTowel", 1f, true);
			Transform rope = SceneKit.Object("Rope", scene.transform, new Vector3(-2f, 0f, -1f)).transform;
			Animator ropeAnimator = Empty(AnimalSceneKit.Animator(rope.gameObject));
			// The rope's clips are named getRope and putRope, while the model's are pickUpRope and
			// putDownRope; its skipping loop has the model's 0.8 s length.
			Once(ropeAnimator, 1f, "getRope", "putRope");
			ropeAnimator.AddState("skipping", 0.8f, true);
			// The dumbbells lie in front at x −0.5 and 0.5, one per hand.
			AnimalState lifting = SceneKit.Add<ElephantLifting>(elephant.gameObject, "bell1", Prop(scene, "Dumbbell1", -0.5f), "bell2", Prop(scene, "Dumbbell2", 0.5f),
				"hand1", hand1, "hand2", hand2, "shadow", SceneKit.Object("ElephantShadow", elephant.transform).AddComponent<Shadow>());
			AnimalState rest = SceneKit.Add<ElephantRest>(elephant.gameObject, "bottle", Prop(scene, "Bottle", 2f), "bottlePoint", hand1, "towel", towel, "towelPoint", hand2, "towelAnimator", towelAnimator);
			// The skipping state is given rest as its nextState.
			AnimalState skipping = SceneKit.Add<ElephantRopeSkipping>(elephant.gameObject, "ropeAnimator", ropeAnimator, "rope", rope, "ropePoint", hand1, "nextState", rest);
			AnimalSceneKit.Cycle(elephant.GetComponent<AnimalStateMachine>(), new[] { lifting, rest }, lifting);
			// The root is turned after its children are placed, so the offsets above turn with it.
			elephant.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}

		/// The monkey skateboards: stands, then grinds the rail (sparks flying) or rides the slope with a trick; the
		/// path animator on the monkey carries the board's path points, the model rides on them.
		public static void Monkey()
		{
			AnimalMapScene scene = At(AnimalType.Monkey);
			AnimalSceneKit.Sounds(scene, AnimalType.Monkey, "monkeyVoiceGrinding", "skateonground", "skateontrail", "skatelanding", "jumpontotrail",
				"monkeyVoiceTrick01", "monkeyVoiceTrick02", "monkeyVoiceTrick03", "monkeyVoiceTrick04");
			Monkey monkey = AnimalSceneKit.Animal<Monkey>(scene, AnimalType.Monkey, Vector3.zero);
			Animator path = Empty(AnimalSceneKit.Animator(monkey.gameObject));
			// The 9 s rail ride gets its end event from Once, and OnJumpOnRail at 1 s and
			// OnJumpDownRail at 5 s are added after it.
			Once(path, 9f, "skaterail").Event(1f, "OnJumpOnRail").Event(5f, "OnJumpDownRail");
			// The three slope clips last 3, 1.5 and 4 s, 8.5 s in all, each with its own end
			// event.
			Once(path, 3f, "skateslope1");
			Once(path, 1.5f, "skateslope2");
			Once(path, 4f, "skateslope3");
			GameObject modelGo = SceneKit.Object("MonkeyModel", monkey.transform);
			Animator model = Empty(AnimalSceneKit.Animator(modelGo));
			modelGo.AddComponent<MonkeyInMapSoundSoundManager>();
			// Each ride and jump clip gets its end event at its full 0.5 s by hand, and the jumps
			// also get a sound event (0.1 s on, 0.4 s off).
			model.AddState("startRide", 0.5f).Event(0.5f, "OnAnimationSequenceEvent", "OnStartFinished");
			model.AddState("endRide", 0.5f).Event(0.5f, "OnAnimationSequenceEvent", "OnEndRideFinished");
			model.AddState("jumpOnRail", 0.5f).Event(0.1f, "PlayOnJumpRailSound").Event(0.5f, "OnAnimationSequenceEvent", "OnJumpOnFinished");
			model.AddState("jumpOffRail", 0.5f).Event(0.4f, "PlayLandingSound").Event(0.5f, "OnAnimationSequenceEvent", "OnJumpDownFinished");
			Once(model, 1.5f, "trick1", "trick2", "trick3");
			model.AddState("idle", 1f, true);
			model.AddState("rideGroundIdle", 1f, true).Event(0.1f, "PlayGroundRideSound");
			model.AddState("slideRailIdle", 1f, true).Event(0.1f, "PlayRailSlidingSound");
			// NoWave and waveHand are the only states here given a fifth argument, 1, and waveHand
			// names NoWave as its fourth.
			model.AddState("NoWave", 0f, false, null, 1);
			model.AddState("waveHand", 2f, false, "NoWave", 1);
			Transform head = SceneKit.Object("MonkeyHead", modelGo.transform, new Vector3(0f, 1f, 0.2f)).transform;
			SceneKit.Set(monkey, "modelAnimator", model);
			SceneKit.Set(monkey, "lookObjectBody", AnimalSceneKit.Look(modelGo, modelGo.transform, 180f));
			SceneKit.Set(monkey, "lookObjectHead", AnimalSceneKit.Look(head.gameObject, head));
			// TempParent holds both spark systems and goes to the standstill state.
			Transform tempParent = SceneKit.Object("TempParent", monkey.transform).transform;
			Transform railPoint = SceneKit.Object("RailPathPoint", monkey.transform).transform;
			ParticleSystem[] sparks = { SceneKit.Object("Sparks1", tempParent).AddComponent<ParticleSystem>(), SceneKit.Object("Sparks2", tempParent).AddComponent<ParticleSystem>() };
			AnimalState stand = SceneKit.Add<MonkeyStandstill>(monkey.gameObject, "pathAnimator", path, "tempParent", tempParent);
			AnimalState edge = SceneKit.Add<MonkeySkateEdge>(monkey.gameObject, "pathAnimator", path, "pathPoint", railPoint, "sparks", sparks, "nextState", stand);
			AnimalState slope = SceneKit.Add<MonkeySkateSlope>(monkey.gameObject, "pathAnimator", path, "pathPoint", SceneKit.Object("SlopePathPoint", monkey.transform).transform, "nextState", stand);
			// stand is both the start state and the one listed state; edge and slope each name
			// stand as nextState.
			AnimalSceneKit.Cycle(monkey.GetComponent<AnimalStateMachine>(), new[] { stand }, stand);
			monkey.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}

		/// The sheep walks to her seat and eats a sandwich, relaxes with sunglasses on, walks to her easel and paints;
		/// the path animator on the sheep walks her, the model animator on its child plays the rest.
		public static void Sheep()
		{
			AnimalMapScene scene = At(AnimalType.Sheep);
			AnimalSceneKit.Sounds(scene, AnimalType.Sheep);
			Sheep sheep = AnimalSceneKit.Animal<Sheep>(scene, AnimalType.Sheep, Vector3.zero);
			Animator path = AnimalSceneKit.Animator(sheep.gameObject);
			// OnReadyToSeat fires at 3.5 s, half a second before the 4 s walk's end event.
			Once(path, 4f, "WalkToSandwish").Event(3.5f, "OnReadyToSeat");
			Once(path, 4f, "WalkToPainting");
			// The rotate clips end with "…Done" events added by hand, not Once's
			// "On<clip>Finished".
			path.AddState("RotateToPaint", 1f).Event(1f, "OnAnimationSequenceEvent", "OnRotateToPaintDone");
			path.AddState("RotateToBucket", 1f).Event(1f, "OnAnimationSequenceEvent", "OnRotateToBucketDone");
			// Null events: these two path clips end without any event.
			Clips(path, "SetEatingPosition", 1f, null, "RotateToRiver", 1f, null);
			GameObject modelGo = SceneKit.Object("SheepModel", sheep.transform);
			Animator model = AnimalSceneKit.Animator(modelGo);
			Once(model, 1.5f, "PickUpSandwich").Event(0.8f, "OnSandwichPickedUp");
			Once(model, 1f, "EatToSitIdle").Event(0.5f, "OnSandwichPutBack");
			Once(model, 1.5f, "Relax", "LookAtPainting", "GetPaint");
			// The glasses clips send two events each: one as the hand moves (0.3 s) and one when
			// the glasses are on (1 s) or off (1.2 s).
			Once(model, 1.5f, "WearingGlasses").Event(0.3f, "OnWearingGlasses").Event(1f, "OnGlassesOnFace");
			Once(model, 1.5f, "TakeOffGlasses").Event(0.3f, "OnTakingOffSunglasses").Event(1.2f, "OnGlassesOff");
			Once(model, 1f, "PickUpBrush").Event(0.5f, "OnBrushPickedUp");
			Once(model, 2f, "MeasurePainting").Event(0.5f, "OnMeasurePainting");
			// SitDown has no end event; each wave sends its own "On…WaveFinished" directly after 2
			// s.
			Clips(model, "SitDown", 1f, null, "SitWave", 2f, "OnSitWaveFinished", "WalkWave", 2f, "OnWalkWaveFinished", "PaintWave", 2f, "OnPaintWaveFinished");
			AnimalSceneKit.Loops(model, 1f, "Walk", "EatSandwich", "SitIdle", "PaintIdle1", "PaintIdle2");
			Transform head = SceneKit.Object("SheepHead", modelGo.transform, new Vector3(0f, 1.2f, 0.4f)).transform;
			Transform hand = SceneKit.Object("SheepHand", modelGo.transform, new Vector3(0.4f, 0.8f, 0.4f)).transform;
			// The two Look results are not kept, unlike the elephant's and monkey's, which are set
			// on fields.
			AnimalSceneKit.Look(modelGo, head);
			AnimalSceneKit.Look(sheep.gameObject, modelGo.transform, 180f);
			SceneKit.Set(sheep, "modelAnimator", model);
			SceneKit.Set(sheep, "pathAnimator", path);
			GameObject sunglasses = SceneKit.Object("Sunglasses", scene.transform, new Vector3(1f, 0.5f, -1f));
			// RendererHider sits on the sunglasses root, and the MeshRenderer sits on its child
			// model.
			sunglasses.AddComponent<RendererHider>();
			GameObject glassesModel = SceneKit.Object("SunglassesModel", sunglasses.transform);
			glassesModel.AddComponent<MeshRenderer>();
			// The glasses' Idle clip has length 0, and none of the three clips sends an event.
			Clips(glassesModel.AddComponent<Animator>(), "Idle", 0f, null, "wearing sunglass", 1f, null, "Take off sunglass", 1f, null);
			AnimalState goingEating = sheep.gameObject.AddComponent<SheepStateGoingEating>();
			AnimalState eating = SceneKit.Add<SheepStateEatingSandwish>(sheep.gameObject, "sheepHand", hand, "sandwich", Prop(scene, "Sandwich", 1.5f), "sunglasses", sunglasses.transform, "sheepHead", head);
			AnimalState goingPainting = sheep.gameObject.AddComponent<SheepStateGoingPainting>();
			AnimalState painting = SceneKit.Add<SheepStatePainting>(sheep.gameObject, "brush", Prop(scene, "Brush", -1.5f), "sheepHand", hand);
			// The sheep's cycle is going to eat, eating, going to paint and painting, starting
			// with going to eat.
			AnimalSceneKit.Cycle(sheep.GetComponent<AnimalStateMachine>(), new[] { goingEating, eating, goingPainting, painting }, goingEating);
			sheep.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}

		/// A prop lying on the ground in front of the animal.
		static Transform Prop(AnimalMapScene scene, string name, float x)
		{
			// Props lie at ground height 1.5 units in front; only x differs (dumbbells ±0.5,
			// bottle 2, sandwich 1.5, brush −1.5).
			return SceneKit.Object(name, scene.transform, new Vector3(x, 0f, -1.5f)).transform;
		}

		/// The empty state the elephant's and monkey's interrupts play.
		static Animator Empty(Animator animator)
		{
			// A zero-length state, added before the animator's other states.
			animator.AddState("Empty", 0f);
			return animator;
		}

		/// Clips played once by an AnimationSequence, each ending with its event "On<clip>Finished"; returns the last.
		static AnimatorStateEntry Once(Animator animator, float length, params string[] clips)
		{
			// s stays null when no clip is passed, so chaining Event on the result would then
			// throw.
			AnimatorStateEntry s = null;
			// Each clip gets the same length and an end event at that length, with the clip name
			// kept as written: "laydown" sends "OnlaydownFinished".
			foreach (string clip in clips) s = animator.AddState(clip, length).Event(length, "OnAnimationSequenceEvent", "On" + clip + "Finished");
			return s;
		}

		/// The yard's way points: four inside the pen, four outside by the pig's path, one at the door; each
		/// inside or outside point is near the others of its side.
		static DuckWayPointManager YardWayPoints(AnimalMapScene scene)
		{
			GameObject go = SceneKit.Object("DuckWayPoints", scene.transform);
			GameObject doorPoints = SceneKit.Object("WayPointDoor", go.transform);
			// The door point has no neighbours; the inside and outside points reach it through
			// their doorWayPoint field.
			DuckWayPoint doorPoint = SceneKit.Add<DuckWayPoint>(SceneKit.Object("Door0", doorPoints.transform, new Vector3(0f, 0f, 3f)), "type", DuckWayPointType.Door, "nearByPoints", new DuckWayPoint[0]);
			GameObject inside = WayPoints(go, "WayPointsIn", DuckWayPointType.Inside, doorPoint, new Vector3(-1.5f, 0f, 5f), new Vector3(1.5f, 0f, 5f), new Vector3(-1.5f, 0f, 7.5f), new Vector3(1.5f, 0f, 7.5f));
			GameObject outside = WayPoints(go, "WayPointsOut", DuckWayPointType.Outside, doorPoint, new Vector3(-4f, 0f, -0.8f), new Vector3(-2.5f, 0f, 0.2f), new Vector3(-0.5f, 0f, 0.5f), new Vector3(-1.8f, 0f, 1.8f));
			return SceneKit.Add<DuckWayPointManager>(go, "wayPointIn", inside, "wayPointOut", outside, "doorWayPoint", doorPoints);
		}

		/// <summary>
		/// Builds one side's points under a new group, then links each point to every other point
		/// of that side.
		/// </summary>
		static GameObject WayPoints(GameObject parent, string name, DuckWayPointType type, DuckWayPoint doorPoint, params Vector3[] places)
		{
			GameObject go = SceneKit.Object(name, parent.transform);
			DuckWayPoint[] all = new DuckWayPoint[places.Length];
			// Points are named group name plus index, e.g. WayPointsIn0 to WayPointsIn3, and each
			// is given the door point.
			for (int i = 0; i < places.Length; i++) all[i] = SceneKit.Add<DuckWayPoint>(SceneKit.Object(name + i, go.transform, places[i]), "type", type, "doorWayPoint", doorPoint);
			// Linking waits until all points exist; with four places, each point gets the other
			// three as neighbours.
			foreach (DuckWayPoint p in all) SceneKit.Set(p, "nearByPoints", System.Array.FindAll(all, o => o != p));
			return go;
		}

		/// A yard duck: its own machine (inside, walk out, outside, run back), a trigger that feels the pig coming,
		/// and its model's animator.
		static void YardDuck(AnimalMapScene scene, string name, Vector3 home, DuckWayPointManager points, DuckDoor door)
		{
			GameObject go = SceneKit.Object(name, scene.transform, home);
			// The duck's machine is typed Pig and starts with an empty start list; Cycle below
			// fills its states.
			AnimalStateMachine machine = SceneKit.Add<AnimalStateMachine>(go, "animalType", AnimalType.Pig, "animalStatesForStart", new System.Collections.Generic.List<AnimalState>());
			SceneKit.Add<Duck>(go, "wayPointManager", points, "walkSpeed", 1f, "runSpeed", 5f);
			// The duck's sphere is bigger than the pig's (1.2 against 0.8) and is made with true.
			SceneKit.Sphere(go, 1.2f, true);
			Animator animator = SceneKit.Object(name + "Model", go.transform).AddComponent<Animator>();
			AnimalSceneKit.Loops(animator, 1f, "idle_land", "walk", "run");
			AnimalState inside = SceneKit.Add<DuckStateInside>(go, "door", door);
			// The duck's cycle is inside, walk out, outside, run back, starting from inside.
			AnimalSceneKit.Cycle(machine, new AnimalState[] { inside, go.AddComponent<DuckStateWalkOut>(), go.AddComponent<DuckStateOutside>(), go.AddComponent<DuckStateRunBack>() }, inside);
			// The duck's machine is built here by SceneKit.Add, and this line adds it to the
			// scene's list of machines.
			scene.animalStateMachineList.Add(machine);
		}

		/// The scene root, where the animal's loader stands on the map.
		static AnimalMapScene At(AnimalType animalType)
		{
			AnimalMapScene scene = AnimalSceneKit.Scene(animalType);
			// The root is moved to the animal's spot on the map before anything is built under it.
			scene.transform.position = MapScene.AnimalPlace(animalType);
			return scene;
		}

		/// Clips that play once: triples of name, length and the event sent at their end (none when null).
		static void Clips(Animator animator, params object[] clips)
		{
			// The loop reads only whole triples; with 7 items it reads two and ignores the last.
			for (int i = 0; i + 2 < clips.Length; i += 3)
			{
				// Lengths are unboxed as float, so an int literal such as 1 instead of 1f would
				// throw InvalidCastException.
				AnimatorStateEntry s = animator.AddState((string)clips[i], (float)clips[i + 1]);
				// The event is set at the clip's full length, so it fires as the clip ends.
				if (clips[i + 2] != null) s.Event((float)clips[i + 1], (string)clips[i + 2]);
			}
		}
	}
}
