using UnityEngine;

namespace Host.Scenes
{
	/// The postcard minigame of the post office level: the rotating rack of postcards (PostcardScene), the fade
	/// screen, the drawing table with its crayons, eraser and signets (DrawPostcardScene); the cards of the mail factory's
	/// postcards (ParcelScenes makes them, before) get a texture that can be read and drawn on. The stamp step is ParcelScenes'.
	public static class PostcardScenes
	{
		static readonly string[] Sounds =
		{
			"PapercardIn", "PapercardOut", "SelectPen", "Eraser", "StampOnDraw", "penAppear0", "penAppear1", "penAppear2",
			"penAppear3", "penAppear4", "penAppear5", "penAppear6", "penAppear7", "penAppear8"
		};

		/// The layer of the drawing tools, drawn by the toolset's camera.
		const int ToolLayer = 8;

		/// The postcard types on the rack, one holder each: four around the rack, two rows.
		const int Cards = 8;

		public static void Build()
		{
			SceneKit.SoundSet("PostcardSounds", "PostcardSounds", true, 1f, Sounds);
			foreach (Postcard prefab in Object.FindObjectOfType<PostcardGenerator>().postcardPrefabs) Drawable(prefab.postcardModel.gameObject);

			FadeScreen fade = Fade();
			Rack(fade);
			Table(fade);
		}

		/// The fade screen: its camera draws the black screen while on; its clip darkens for one second (then sends
		/// OnEnterAnimationEvent) and clears the next (then OnExitAnimationEvent).
		internal static FadeScreen Fade()
		{
			GameObject go = SceneKit.Object("FadeScreen");
			Camera camera = SceneKit.Object("FadeCamera", go.transform).AddComponent<Camera>();
			camera.cullingMask = 0;
			camera.depth = 2f;
			Animation animation = go.AddComponent<Animation>();
			animation.AddClip(new AnimationClip("Fade", 2f, WrapMode.Once,
				new AnimationEvent(1f, "OnEnterAnimationEvent"), new AnimationEvent(2f, "OnExitAnimationEvent")), "Fade");
			return go.AddComponent<FadeScreen>();
		}

		/// The rack: a shelf turning about its upright axis, the holders around it (each with its postcard), a board
		/// behind it that takes the drags, and the point in front of the camera where a chosen card shows.
		static void Rack(FadeScreen fade)
		{
			GameObject scene = SceneKit.Object("PostcardRackScene", null, new Vector3(12f, 1.5f, 3f));
			GameObject manager = SceneKit.Object("PostcardHolderManager", scene.transform);
			GameObject shelf = SceneKit.Object("PostcardShelf", manager.transform);
			PostcardShelf postcardShelf = SceneKit.Add<PostcardShelf>(shelf);
			SceneKit.Add<DragRotation>(shelf, "axisPoint", shelf.transform);

			GameObject back = SceneKit.Object("PostcardRackBack", scene.transform, new Vector3(0f, 0f, 0.8f));
			SceneKit.Add<UnityInputDetectorBehaviour>(back);
			SceneKit.Box(back, new Vector3(2.4f, 2f, 0.05f));
			DragDetector dragDetector = SceneKit.Add<DragDetector>(back, "shelf", postcardShelf);

			for (int i = 0; i < Cards; i++)
			{
				float angle = 90f * (i % 4);
				GameObject holder = SceneKit.Object("PostcardHolder" + (i + 1), shelf.transform, new Vector3(
					0.5f * Mathf.Sin(angle * Mathf.Deg2Rad), i < 4 ? 0.25f : -0.25f, -0.5f * Mathf.Cos(angle * Mathf.Deg2Rad)));
				holder.transform.localEulerAngles = new Vector3(0f, -angle, 0f);
				SceneKit.Box(holder, new Vector3(0.3f, 0.4f, 0.02f));
				SceneKit.Add<UnityInputDetectorBehaviour>(holder);
				SceneKit.Add<PostcardHolder>(holder, "postcardType", (PostcardType)i);
				SceneKit.Add<SelectDetector>(holder, "dragDetector", dragDetector);
				SceneKit.Add<Postcard>(SceneKit.Object("Card", holder.transform), "postcardType", (PostcardType)i);
			}

			GameObject showPoint = SceneKit.Object("ShowPostcardPoint", null, new Vector3(12f, 1.5f, 1.8f));
			SceneKit.Add<PostcardHolderManager>(manager, "showPostcardPoint", showPoint.transform);
			SceneKit.Add<global::PostcardScene>(scene,
				"sceneCamera", PostofficeScene.Station("PostcardRackCamera", new Vector3(12f, 1.5f, 0f), scene.transform.position, 40f),
				"fadeScreen", fade,
				"mipmapHelper", PostofficeScene.Textured(SceneKit.Object("RackPanel", scene.transform, new Vector3(0f, -0.9f, 0f))));
		}

		/// The drawing table: the place where the card lies (its area takes the signets), the table's cameras, and the
		/// toolset with its camera: crayons hidden left of the view, the eraser above it, the signets right of it.
		static void Table(FadeScreen fade)
		{
			Vector3 table = new Vector3(20f, 1f, 3f);
			GameObject placeHolder = SceneKit.Object("PostcardPlaceHolder", null, table);
			SceneKit.Box(placeHolder, new Vector3(1.6f, 1.2f, 0.01f)).center = new Vector3(0f, 0f, 0.05f);
			SceneKit.Add<DrawAreaCollider>(placeHolder);

			GameObject toolset = SceneKit.Object("DrawPostcardToolset", null, new Vector3(20f, 1f, 0f));
			Camera toolCamera = toolset.AddComponent<Camera>();
			toolCamera.cullingMask = 1 << ToolLayer;
			toolCamera.depth = 0.5f;
			toolCamera.fieldOfView = 40f;
			toolCamera.enabled = false;
			Color32[] colours = { new Color32(220, 30, 30, 255), new Color32(30, 160, 40, 255), new Color32(30, 60, 220, 255) };
			for (int i = 0; i < colours.Length; i++)
			{
				Tool("Crayon" + i, toolset.transform, new Vector3(-1.4f, 0.4f - 0.25f * i, 2.5f), new Vector3(0.3f, 0.06f, 0.06f), "pattern", Brush(5, colours[i]));
			}
			GameObject eraser = Tool("PostcardEraser", toolset.transform, new Vector3(1f, 1.3f, 2.5f), new Vector3(0.2f, 0.12f, 0.1f), "pattern", Brush(7, Color.white), "isEraser", true);
			eraser.AddComponent<Animation>().AddClip(new AnimationClip("EraserRub", 0.5f), "EraserRub");

			GameObject surface = SceneKit.Object("SignetDragSurface", toolset.transform, new Vector3(0f, 0f, 2.6f));
			BoxCollider dragSurface = SceneKit.Box(surface, new Vector3(3f, 2.2f, 0.01f));
			dragSurface.enabled = false;
			PostcardSignet[] signets =
			{
				Signet("SignetSun", toolset.transform, -0.2f, Brush(9, new Color32(240, 180, 20, 255)), toolCamera, dragSurface),
				Signet("SignetSea", toolset.transform, -0.55f, Brush(13, new Color32(20, 90, 200, 255)), toolCamera, dragSurface)
			};
			SceneKit.Add<DrawPostcardToolset>(toolset, "signets", signets);

			GameObject tableView = SceneKit.Object("TableCamera", null, new Vector3(20f, 1f, 0f));
			Camera tableCamera = tableView.AddComponent<Camera>();
			tableCamera.enabled = false;
			SceneKit.Add<DrawPostcardScene>(SceneKit.Object("DrawPostcardScene"),
				"sceneCamera", PostofficeScene.Station("DrawTableCamera", new Vector3(20f, 1f, 0f), table, 40f),
				"tableCamera", tableCamera,
				"cameraTransition", PostofficeScene.Station("DrawTableLeaveCamera", new Vector3(20f, 1f, -0.5f), new Vector3(20f, 1f, 3f), 40f),
				"placeHolder", placeHolder.transform,
				"fadeScreen", fade);
		}

		/// A drawing tool of the toolset (a crayon, the eraser): a button on the tools' layer.
		static GameObject Tool(string name, Transform toolset, Vector3 localPosition, Vector3 size, params object[] fields)
		{
			GameObject go = SceneKit.Object(name, toolset, localPosition);
			go.layer = ToolLayer;
			SceneKit.Box(go, size);
			SceneKit.Add<DrawPostcardButton>(go, fields);
			return go;
		}

		/// A signet, hidden right of the view: dragged on the drag surface, it prints its image where it is let go on the card.
		static PostcardSignet Signet(string name, Transform toolset, float y, Texture2D image, Camera toolCamera, Collider dragSurface)
		{
			GameObject go = SceneKit.Object(name, toolset, new Vector3(1.9f, y, 2.5f));
			go.layer = ToolLayer;
			SceneKit.Box(go, new Vector3(0.2f, 0.2f, 0.1f));
			SceneKit.Add<UnityInputDetectorBehaviour>(go);
			SceneKit.Add<Drag>(go, "colliders", new System.Collections.Generic.List<Collider> { dragSurface });
			return SceneKit.Add<PostcardSignet>(go, "stamp", image, "drawingCamera", toolCamera, "tableCamera", toolCamera);
		}

		/// A round brush or image of a colour, transparent around the disc.
		static Texture2D Brush(int size, Color32 colour)
		{
			Texture2D brush = new Texture2D(size, size);
			Color32[] pixels = new Color32[size * size];
			float r = size / 2f;
			for (int y = 0; y < size; y++)
				for (int x = 0; x < size; x++)
					if ((x + 0.5f - r) * (x + 0.5f - r) + (y + 0.5f - r) * (y + 0.5f - r) <= r * r) pixels[y * size + x] = colour;
			brush.SetPixels32(pixels);
			return brush;
		}

		/// The card of a mail factory's postcard made drawable: a readable paper texture, and a collider spanning it
		/// from PaintingOrigin to PaintingTop.
		static void Drawable(GameObject card)
		{
			Texture2D texture = new Texture2D(64, 48);
			Color32[] paper = new Color32[64 * 48];
			for (int i = 0; i < paper.Length; i++) paper[i] = new Color32(250, 240, 220, 255);
			texture.SetPixels32(paper);
			card.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = texture };
			SceneKit.Box(card, new Vector3(0.8f, 0.6f, 0.01f));
			SceneKit.Object("PaintingOrigin", card.transform, new Vector3(-0.4f, -0.3f, 0f));
			SceneKit.Object("PaintingTop", card.transform, new Vector3(0.4f, 0.3f, 0f));
		}
	}
}
