using UnityEngine;

namespace Host.Scenes
{
	/// The post office level ("postoffice"): the counter with Toto, the scale, the panda and the door, the parcel pile
	/// and the postcard rack that start the minigames, the stamp board where the addressee is chosen, the HUD, and the
	/// managers (scene steps, minigames, mail factory). One placeholder camera per station; the Main Camera travels
	/// between them.
	/// The level starts its story (SceneStepManager) when PostmanLoader.levelTypeLoading says it was reached through
	/// the game flow (LevelTypeLoading.Story). Started on its own (`dotnet run --project host -- postoffice`, `load
	/// postoffice`), the builder sets it as the intro's start button does with PostmanLoader.LoadLevel(PostOfficeLevel).
	public static class PostofficeScene
	{
		/// The HUD's layer: only the HUD's camera draws it.
		const int UILayer = 5;

		/// Every sound the post office plays.
		static readonly string[] Sounds =
		{
			"TotoTap0", "TotoTap1", "TotoWave", "TotoLaugh", "TotoClimbScale", "TotoDownScale",
			"scale", "BoxTile", "CardRackTurn", "SelectAnimal", "DoorOpen", "DoorClose", "helloPanda", "byePanda"
		};

		public static void Build()
		{
			// Set first, as LoadLevel(PostOfficeLevel) would, so the level behaves as if it were
			// reached through the intro's start button.
			PostmanLoader.levelTypeLoading = PostmanLoader.LevelType.PostOfficeLevel;

			Camera main = SceneKit.MainCamera(new Vector3(0f, 1.6f, -5f), new Vector3(0f, 1.1f, 0f));
			// The Main Camera draws every layer except 5, and the HUD camera draws only 5. With
			// UILayer 5 the mask is ~32, which is every bit except bit 5.
			main.cullingMask = ~(1 << UILayer);
			// This is the one AudioListener added here, and it sits on the camera that travels
			// between stations.
			main.gameObject.AddComponent<AudioListener>();

			SceneKit.SoundSet("PostofficeSounds", "PostofficeSounds", true, 1f, Sounds);
			SceneKit.Add<MinigamesManager>(SceneKit.Object("MinigamesManager"));
			GameObject mailFactory = SceneKit.Object("MailFactory", null, new Vector3(0f, 1.2f, 0f));
			SceneKit.Add<GiftGenerator>(mailFactory, "giftPrefabs", new ParcelGift[0]);
			SceneKit.Add<ParcelBoxGenerator>(mailFactory, "boxPrefabs", new ParcelBox[0]);
			SceneKit.Add<PostcardGenerator>(mailFactory, "postcardPrefabs", new Postcard[0]);
			SceneKit.Add<MailFactory>(mailFactory);
			Hud();

			// Scale is built before Toto, because Toto takes the scale and finds its
			// ScaleMasterPoint child.
			Scale scale = Scale();
			Toto toto = Toto(scale);
			Panda panda = Panda();
			Door door = Door();
			GameActivator[] activators = { ParcelPile(), PostcardRack() };

			// This sits at the scale's x of 1.6, just above its top at 0.9 + 0.15.
			GameObject deliverable = SceneKit.Object("DeliverableOnScale", null, new Vector3(1.6f, 1.15f, 0.05f));
			SceneKit.Add<UnityInputDetectorBehaviour>(deliverable);
			SceneKit.Box(deliverable, new Vector3(0.5f, 0.3f, 0.3f));
			DeliverableReadyInPostoffice deliverableReady = SceneKit.Add<DeliverableReadyInPostoffice>(deliverable);

			GameObject lamp = SceneKit.Object("StampBoardLamp", null, new Vector3(6f, 3.2f, 2.8f));
			Renderer lampRenderer = lamp.AddComponent<MeshRenderer>();

			GameObject counter = SceneKit.Object("Counter");
			// The global:: prefix is needed because this static class is also named
			// PostofficeScene. Without it the name would resolve to this class.
			global::PostofficeScene counterScene = SceneKit.Add<global::PostofficeScene>(counter,
				"sceneCamera", Station("PostofficeCamera", new Vector3(0f, 1.6f, -5f), new Vector3(0f, 1.1f, 0f), 60f),
				"panda", panda,
				"pandaEnterPath", Path("PandaEnterPath", new Vector3(-4.5f, 0.8f, 2.5f), new Vector3(-1.6f, 0.8f, 0.3f),
					new Vector3(-3.6f, 0.8f, 1.6f), new Vector3(-1f, 0.8f, -0.8f)),
				"gameActivators", activators,
				"toto", toto,
				"door", door,
				"deliverableReady", deliverableReady,
				"renderersToHide", new[] { lampRenderer });

			// The same lamp renderer is shared here: the counter scene hides it and the stamp
			// board scene shows it.
			StampBoard(toto, lampRenderer);
			ParcelScenes.Build(mailFactory, toto, scale, panda);
			PostcardScenes.Build();
			LeaveScenes.Postoffice(panda, toto, door, new[] { lampRenderer });

			// Added last, once the counter scene it starts with has been built.
			SceneKit.Add<SceneStepManager>(SceneKit.Object("SceneStepManager"), "sceneToStartWith", counterScene);
		}

		/// A station's placeholder camera: SceneCamera turns it off, the Main Camera takes its place.
		internal static Camera Station(string name, Vector3 position, Vector3 lookAt, float fieldOfView)
		{
			GameObject go = SceneKit.Object(name, null, position);
			// The GameObject's orientation is the station's view, so it must face the target
			// before the camera is used.
			go.transform.LookAt(lookAt);
			Camera camera = go.AddComponent<Camera>();
			camera.fieldOfView = fieldOfView;
			go.AddComponent<SceneCamera>();
			return camera;
		}

		/// A LeanTween path of one curve: start, end control, start control, end.
		internal static LeanTweenPath Path(string name, params Vector3[] points)
		{
			LeanTweenPath path = SceneKit.Object(name).AddComponent<LeanTweenPath>();
			// LTBezierPath reads vec3 in groups of four, so a path needs 4, 8, 12… points.
			path.vec3 = points;
			return path;
		}

		static GameObject Marker(string name, Vector3 position, Vector3 eulerAngles, Transform parent = null)
		{
			GameObject go = SceneKit.Object(name, parent);
			// Position and rotation are set as world values after parenting. The Door's marker
			// therefore ends up at its parent's origin.
			go.transform.position = position;
			go.transform.eulerAngles = eulerAngles;
			return go;
		}

		/// The HUD: its own camera far below the post office, drawing only the UI layer; one button a corner
		/// (the home and back buttons share the top left one, never shown together).
		static void Hud()
		{
			GameObject hud = SceneKit.Hud("InGameUIPostoffice", UILayer).transform.parent.gameObject;
			// ToIntro and BackPOMainScene share the top-left corner.
			SceneKit.HudButton<ButtonBase>(hud.transform, "ToIntro", UIButtonType.ToIntro, new Vector3(-4.6f, 3.3f, 0f));
			SceneKit.HudButton<ButtonBase>(hud.transform, "BackPOMainScene", UIButtonType.BackPOMainScene, new Vector3(-4.6f, 3.3f, 0f));
			SceneKit.HudButton<ButtonBase>(hud.transform, "ToMap", UIButtonType.ToMap, new Vector3(4.6f, 3.3f, 0f));
			SceneKit.HudButton<ButtonBase>(hud.transform, "Next", UIButtonType.Next, new Vector3(4.6f, -3.3f, 0f));
			SceneKit.Add<InGameUIPostoffice>(hud);
		}

		static Scale Scale()
		{
			GameObject go = SceneKit.Object("Scale", null, new Vector3(1.6f, 0.9f, 0.3f));
			Animator animator = go.AddComponent<Animator>();
			animator.AddState("OutScaleIdle", 1f, true);
			animator.AddState("OnClick", 0.5f, false, "OutScaleIdle");
			animator.AddState("Happyjump", 1f, false, "OutScaleIdle");
			animator.AddState("ClimbUpBenchscale", 2.7f);
			animator.AddState("ClimbOffBenchscale", 1.5f, false, "OutScaleIdle");
			SceneKit.Add<UnityInputDetectorBehaviour>(go);
			SceneKit.Box(go, new Vector3(0.6f, 0.3f, 0.6f));
			// Toto looks this object up by its name, "ScaleMasterPoint", so renaming it breaks
			// Toto's scaleMasterPoint.
			SceneKit.Object("ScaleMasterPoint", go.transform, new Vector3(0f, 0.2f, 0f));
			return SceneKit.Add<Scale>(go);
		}

		/// Toto at the counter: his animator's states and the events his code waits for, his head with the eyes,
		/// the walk rotation, and the points he goes to (his place, the stamp place, facing the scale).
		static Toto Toto(Scale scale)
		{
			// The same spot is used for TotoPlace and TotoFacingScale; only the rotation differs
			// (y 180 versus y 90).
			Vector3 place = new Vector3(0.6f, 1.2f, 0.3f);
			GameObject go = SceneKit.Object("Toto", null, place);
			Animator animator = go.AddComponent<Animator>();
			animator.AddState("IdleStand", 2f, true);
			// Each event time equals its state's length, so Toto's callbacks fire when the
			// animation ends. For example, HappyJump lasts 1 s and fires at 1 s.
			animator.AddState("HappyJump", 1f, false, "IdleStand").Event(1f, "OnJumpFinished");
			animator.AddState("Scratch", 2f, false, "IdleStand").Event(2f, "OnScratchFinished");
			animator.AddState("Laugh", 1.5f, false, "IdleStand").Event(1.5f, "OnLaughFinished");
			animator.AddState("Walk", 1f, true);
			animator.AddState("ClimbOnScale", 2.7f).Event(2.7f, "OnClimbOnScaleFinished");
			animator.AddState("ClimbOffScale", 1.5f).Event(1.5f, "OnClimbOffScaleFinished");
			animator.AddState("Wave", 1f, false, "IdleStand");
			animator.AddTransition("happyJump", "HappyJump");
			animator.AddTransition("scratch", "Scratch");
			animator.AddTransition("laugh", "Laugh");
			animator.AddTransition("goOnScale", "ClimbOnScale");
			animator.AddTransition("getOffScale", "ClimbOffScale");
			SceneKit.Add<UnityInputDetectorBehaviour>(go);
			SceneKit.Box(go, new Vector3(0.5f, 0.6f, 0.5f));

			GameObject head = SceneKit.Object("TotoHead", go.transform, new Vector3(0f, 0.3f, 0f));
			GameObject leftEye = SceneKit.Object("LeftEye", head.transform, new Vector3(-0.06f, 0.05f, 0.12f));
			GameObject rightEye = SceneKit.Object("RightEye", head.transform, new Vector3(0.06f, 0.05f, 0.12f));
			SceneKit.Add<FollowingHead>(head);
			SceneKit.Add<FollowingEye>(head, "transformToTurn", leftEye.transform, "speed", 12f);
			SceneKit.Add<FollowingEye>(head, "transformToTurn", rightEye.transform, "speed", 12f);
			// The rotation must come before the Add call below, because the TotoPlace and
			// TotoStampPlace markers copy these euler angles.
			go.transform.eulerAngles = new Vector3(0f, 180f, 0f);

			return SceneKit.Add<Toto>(go,
				"originalTransform", Marker("TotoPlace", place, go.transform.eulerAngles).transform,
				"slickStampTransform", Marker("TotoStampPlace", new Vector3(0.9f, 1.2f, 0f), go.transform.eulerAngles).transform,
				"headController", SceneKit.Add<HeadController>(head),
				"farUserTarget", Marker("FarUserTarget", new Vector3(0f, 1.6f, -10f), Vector3.zero).transform,
				"walkBehaviour", SceneKit.Add<WalkBehaviour>(go),
				"onScaleRotationTransform", Marker("TotoFacingScale", place, new Vector3(0f, 90f, 0f)).transform,
				"scale", scale,
				"scaleMasterPoint", scale.transform.Find("ScaleMasterPoint"));
		}

		/// The panda: walks in from the door; its head follows what it looks at.
		static Panda Panda()
		{
			// The spawn point is PandaEnterPath's first point.
			GameObject go = SceneKit.Object("Panda", null, new Vector3(-4.5f, 0.8f, 2.5f));
			Animator animator = go.AddComponent<Animator>();
			animator.AddState("Idle", 2f, true);
			animator.AddState("Walk", 1f, true);
			animator.AddState("Wave", 1.5f, false, "Idle");
			animator.AddState("LookAround", 3f, false, "Idle");
			animator.AddState("Stretch", 3f, false, "Idle");
			SceneKit.Add<UnityInputDetectorBehaviour>(go);
			SceneKit.Box(go, new Vector3(0.8f, 1.6f, 0.6f));
			GameObject head = SceneKit.Object("PandaHead", go.transform, new Vector3(0f, 0.6f, 0f));
			SceneKit.Add<FollowingHead>(head);
			// These names must be states of the animator above, because Panda crossfades to them
			// by name.
			return SceneKit.Add<Panda>(go, "pandaHead", head.transform, "idleAnimations", new[] { "LookAround", "Stretch" });
		}

		static Door Door()
		{
			GameObject go = SceneKit.Object("Door", null, new Vector3(-3.2f, 0f, 1.5f));
			GameObject leaf = SceneKit.Object("DoorLeaf", go.transform, Vector3.zero);
			// The open rotation is 100° about y, at the door's own position.
			Transform open = Marker("DoorOpenRotation", go.transform.position, new Vector3(0f, 100f, 0f), go.transform).transform;
			return SceneKit.Add<Door>(go, "door", leaf.transform, "doorOpenRotation", open);
		}

		/// The parcel pile: its hint wiggle sends OnPlaySound (the boxes' sound) while it plays.
		static GameActivator ParcelPile()
		{
			GameObject go = SceneKit.Object("ParcelPile", null, new Vector3(-2f, 0.6f, 0.5f));
			Animator animator = go.AddComponent<Animator>();
			animator.AddState("Idle", 1f, true);
			// The sound event fires 0.3 s into the 1 s hint.
			animator.AddState("Hint", 1f, false, "Idle").Event(0.3f, "OnPlaySound");
			SceneKit.Box(go, new Vector3(1f, 1f, 1f));
			return SceneKit.Add<ParcelGameActivator>(go, "minigameType", MinigameType.ParcelMinigame, "boxAnimator", animator);
		}

		static GameActivator PostcardRack()
		{
			GameObject go = SceneKit.Object("PostcardRack", null, new Vector3(2.9f, 1.2f, 0.8f));
			Animator animator = go.AddComponent<Animator>();
			animator.AddState("Idle", 1f, true);
			animator.AddState("Hint", 1.5f, false, "Idle");
			SceneKit.Box(go, new Vector3(0.8f, 1.6f, 0.6f));
			return SceneKit.Add<PostcardGameActivator>(go, "minigameType", MinigameType.PostcardMinigame, "shelfAnimator", animator);
		}

		/// The stamp board: one stamp an animal, each sharper (MipmapHelper) while the camera is there.
		static void StampBoard(Toto toto, Renderer lamp)
		{
			GameObject board = SceneKit.Object("StampBoard", null, new Vector3(6f, 2f, 3f));
			GameObject panel = SceneKit.Object("BoardPanel", board.transform, Vector3.zero);
			MipmapHelper boardMipmap = Textured(panel);

			System.Array animals = System.Enum.GetValues(typeof(AnimalType));
			for (int i = 0; i < animals.Length; i++)
			{
				AnimalType animal = (AnimalType)animals.GetValue(i);
				GameObject stamp = SceneKit.Object("Stamp" + animal, board.transform,
					new Vector3(-1.2f + 0.6f * (i % 5), i < 5 ? 0.4f : -0.4f, -0.05f));
				SceneKit.Add<UnityInputDetectorBehaviour>(stamp);
				SceneKit.Box(stamp, new Vector3(0.4f, 0.4f, 0.05f));
				Textured(stamp);
				SceneKit.Add<StampOnBoard>(stamp, "animalTypeAddressee", animal);
			}
			StampManager stampManager = SceneKit.Add<StampManager>(board);

			SceneKit.Add<SceneStamp>(SceneKit.Object("StampBoardScene"),
				"sceneCamera", Station("StampBoardCamera", new Vector3(6f, 2f, -0.5f), new Vector3(6f, 2f, 3f), 40f),
				"stampManager", stampManager,
				"renderersToShow", new[] { lamp },
				"toto", toto,
				"mipmapHelper", boardMipmap);
		}

		internal static MipmapHelper Textured(GameObject go)
		{
			// The renderer and its textured material must exist before MipmapHelper is added,
			// because it changes the renderer's main texture. A new 16×16 Texture2D has mip levels
			// for the bias to choose from.
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = new Texture2D(16, 16) };
			return SceneKit.Add<MipmapHelper>(go);
		}
	}
}
