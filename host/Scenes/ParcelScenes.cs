/*
 * Builds the parcel game inside the post office. It registers the parcel and toy sound sets and
 * creates the prefabs (toys, boxes, fillable boxes, postcards, stamps) under an inactive holder.
 * It gives those prefabs to the generators already on mailFactory, then builds four stations: gift
 * shelves, box shelf, filling table and stamp step. One stamp sprite collection is shared by every
 * stamp created here. The filling table's ParcelSceneFillBox is built before the stamp step,
 * because the stamp step is wired to it. Toto, the scale and the panda must already exist, and
 * Toto and the scale must already carry Animators, since the stamp step adds states to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	/// The parcel game's stations in the post office: the gift shelves, the box shelf, the filling machine (lever, foam,
	/// the box's content pieces, the lid and its path) and the stamp step at the scale with Toto's mouth; the MailFactory
	/// generators' prefabs: toys, boxes, postcards (kept under an inactive "Prefabs" object, out of the scene as Unity's prefab assets are);
	/// the mail bag, when no earlier level brought it.
	public static class ParcelScenes
	{
		static readonly string[] Sounds =
		{
			"BoxDropOnTable", "fillingBoxMachineDown", "FoamFall", "HandleDrag", "HandleRelease", "LidOnBox", "Stamp",
			"Scale", "TotoLickStamp", "TotoClapHappy", "TotoClap"
		};

		public static void Build(GameObject mailFactory, Toto toto, Scale scale, Panda panda)
		{
			SceneKit.SoundSet("ParcelSounds", "ParcelSounds", true, 1f, Sounds);
			// The toy sound set takes every GiftType name as an entry, so a new GiftType also adds
			// a new sound name to it.
			SceneKit.SoundSet("ToySounds", "PostofficeToysSelectDictionary", true, 1f, Enum.GetNames(typeof(GiftType)));
			// A bag is created only when Bag.bag is still null, so an existing bag is not
			// duplicated; the new one is parked at y -10, below the play area.
			if (Bag.bag == null) SceneKit.Add<Bag>(SceneKit.Object("Bag", null, new Vector3(0f, -10f, 0f)));

			GameObject prefabs = SceneKit.Object("Prefabs");
			// The holder is deactivated before any prefab is created beneath it, so every prefab
			// lives under an inactive parent from the start.
			prefabs.SetActive(false);
			tk2dSpriteCollectionData stampSprites = StampSprites(prefabs.transform);
			// Enum.GetValues lists members in order of their underlying value; boxPrefabs[i] and
			// fillablePrefabs[i] are built from the same BoxType, so the two arrays line up index
			// by index.
			Array gifts = Enum.GetValues(typeof(GiftType)), boxes = Enum.GetValues(typeof(BoxType));
			ParcelGift[] giftPrefabs = new ParcelGift[gifts.Length];
			for (int i = 0; i < gifts.Length; i++) giftPrefabs[i] = Gift((GiftType)gifts.GetValue(i), prefabs.transform);
			ParcelBox[] boxPrefabs = new ParcelBox[boxes.Length];
			FillableBox[] fillablePrefabs = new FillableBox[boxes.Length];
			for (int i = 0; i < boxes.Length; i++)
			{
				boxPrefabs[i] = Box((BoxType)boxes.GetValue(i), prefabs.transform, stampSprites);
				fillablePrefabs[i] = FillableBox((BoxType)boxes.GetValue(i), prefabs.transform);
			}
			// mailFactory must already carry GiftGenerator, ParcelBoxGenerator and
			// PostcardGenerator, because these lines look the components up rather than adding
			// them.
			SceneKit.Set(mailFactory.GetComponent<GiftGenerator>(), "giftPrefabs", giftPrefabs);
			SceneKit.Set(mailFactory.GetComponent<ParcelBoxGenerator>(), "boxPrefabs", boxPrefabs);
			SceneKit.Set(mailFactory.GetComponent<PostcardGenerator>(), "postcardPrefabs", Postcards(prefabs.transform, stampSprites));

			GiftShelves(gifts);
			BoxShelf();
			ParcelSceneFillBox fillBox = FillingTable(fillablePrefabs);
			// The counter stamp's prefab is created under the inactive holder, like the other
			// prefabs, and uses the same sprite collection as the box and postcard stamps.
			StampStep(toto, scale, panda, fillBox, Stamp(prefabs.transform, "Stamp", stampSprites));
		}

		/// The stamps' sprites: one an animal.
		internal static tk2dSpriteCollectionData StampSprites(Transform prefabs)
		{
			// The sprite names are the AnimalType names in lower case, in the enum's value order;
			// any code that picks a stamp sprite by animal therefore depends on this naming.
			return SceneKit.Add<tk2dSpriteCollectionData>(SceneKit.Object("StampSprites", prefabs),
				"spriteNames", Array.ConvertAll(Enum.GetNames(typeof(AnimalType)), n => n.ToLower()));
		}

		/// A postcard prefab of each type.
		internal static Postcard[] Postcards(Transform prefabs, tk2dSpriteCollectionData sprites)
		{
			Array cards = Enum.GetValues(typeof(PostcardType));
			Postcard[] cardPrefabs = new Postcard[cards.Length];
			// One postcard per PostcardType, in enum value order; each postcard makes its own
			// CardStamp from the shared sprites.
			for (int i = 0; i < cards.Length; i++) cardPrefabs[i] = Postcard((PostcardType)cards.GetValue(i), prefabs, sprites);
			return cardPrefabs;
		}

		/// A toy: its animation (ToyAnim while selected), its sparkles, how an animal reacts to it and where it stands in
		/// the animals' hands in the cinematic (at the hand).
		internal static ParcelGift Gift(GiftType type, Transform prefabs)
		{
			GameObject go = SceneKit.Object(type.ToString(), prefabs);
			Animator animator = go.AddComponent<Animator>();
			animator.AddState("EmptyState", 1f, true);
			animator.AddState("ToyAnim", 1f, true);
			ParticleSystem sparkles = SceneKit.Object("Sparkles", go.transform).AddComponent<ParticleSystem>();
			GiftCinematicManager inCinematic = go.AddComponent<GiftCinematicManager>();
			// Setup runs on the cinematic manager before ParcelGift receives it, so the gift gets
			// a manager that is already set up.
			inCinematic.Setup();
			// The reaction cycles through three values as (type + 2) % 3: a GiftType of 0 gives
			// reaction 2, 1 gives 0, 2 gives 1 and 3 gives 2 again.
			ParcelGift gift = SceneKit.Add<ParcelGift>(go, "giftType", type, "reactionType", (ReactionType)(((int)type + 2) % 3), "giftCinematicManager", inCinematic);
			SceneKit.Add<GiftAnimator>(go, "myAnimator", animator);
			SceneKit.Add<GiftParticles>(go, "particleSystem", sparkles);
			return gift;
		}

		/// A postcard with its card (the part that goes on the scale) and the card's stamp.
		internal static Postcard Postcard(PostcardType type, Transform prefabs, tk2dSpriteCollectionData sprites)
		{
			GameObject go = SceneKit.Object(type.ToString(), prefabs);
			GameObject card = SceneKit.Object("PostcardModel", go.transform);
			// The stamp is created under the card rather than the postcard root, so the stamp
			// follows the card.
			PostcardModel model = SceneKit.Add<PostcardModel>(card, "stamp", Stamp(card.transform, "CardStamp", sprites));
			Postcard postcard = SceneKit.Add<Postcard>(go, "postcardType", type);
			// The model is attached after the Postcard component exists, because the attach call
			// goes through that component.
			postcard.AttachPostcardModel(model);
			return postcard;
		}

		/// A stamp: its tk2d sprite shows the animal's face.
		static Stamp Stamp(Transform parent, string name, tk2dSpriteCollectionData sprites)
		{
			GameObject go = SceneKit.Object(name, parent);
			GameObject sprite = SceneKit.Object("StampSprite", go.transform);
			sprite.AddComponent<MeshRenderer>();
			SceneKit.Add<tk2dSprite>(sprite, "collection", sprites);
			// The sprite child, with its renderer and collection, exists before the Stamp
			// component is added on the parent.
			return SceneKit.Add<Stamp>(go);
		}

		/// A parcel box: its animations, lid, stamp, shadow and shelf scale.
		internal static ParcelBox Box(BoxType type, Transform prefabs, tk2dSpriteCollectionData sprites)
		{
			GameObject go = SceneKit.Object(type + "Box", prefabs);
			Animator animator = go.AddComponent<Animator>();
			animator.AddState("EmptyState", 1f, true);
			animator.AddState("BoxSelected", 0.6f, true);
			animator.AddState("BoxOpen", 0.5f);
			GameObject shadow = SceneKit.Object("Shadow", go.transform, new Vector3(0f, -0.2f, 0f));
			SceneKit.Object("ShadowMesh", shadow.transform).AddComponent<SkinnedMeshRenderer>();
			SceneKit.Object("OnShelf", go.transform).AddComponent<TransformOnShelf>();
			// The lid starts at (0, 0.25, -0.2), which is 0.05 above and 0.2 in front of the
			// LidClosed target at (0, 0.2, 0) that it is closed to.
			return SceneKit.Add<ParcelBox>(go, "boxType", type, "animator", animator,
				"lidTransform", SceneKit.Object("Lid", go.transform, new Vector3(0f, 0.25f, -0.2f)).transform,
				"targetPosForLid", SceneKit.Object("LidClosed", go.transform, new Vector3(0f, 0.2f, 0f)).transform,
				"cinematicGiftTransform", SceneKit.Object("GiftPlace", go.transform).transform,
				"boxStamp", Stamp(go.transform, "BoxStamp", sprites),
				"shadow", SceneKit.Add<ParcelShadow>(shadow));
		}

		/// The box on the filling table: the gift's place, the content (pieces that pop up as foam hits it, three foam
		/// puffs under it) and the lid that the player drags up onto it.
		static FillableBox FillableBox(BoxType type, Transform prefabs)
		{
			GameObject go = SceneKit.Object(type + "FillableBox", prefabs);
			GameObject content = SceneKit.Object("Content", go.transform, new Vector3(0f, 0.05f, 0f));
			SceneKit.Box(content, new Vector3(0.5f, 0.2f, 0.5f));
			content.AddComponent<Animator>().AddState("end", 1f);
			// Six pieces spaced 0.06 apart at x -0.15 + 0.06·i (-0.15, -0.09, -0.03, 0.03, 0.09,
			// 0.15), laid out evenly around the content's centre at a height of 0.1.
			for (int i = 0; i < 6; i++) SceneKit.Object("Piece" + i, content.transform, new Vector3(-0.15f + 0.06f * i, 0.1f, 0f));
			ParticleSystem[] puffs = new ParticleSystem[3];
			for (int i = 0; i < 3; i++) puffs[i] = SceneKit.Object("Puff" + i, go.transform).AddComponent<ParticleSystem>();
			GameObject lid = SceneKit.Object("FillableLid", go.transform);
			SceneKit.Add<UnityInputDetectorBehaviour>(lid);
			SceneKit.Box(lid, new Vector3(0.5f, 0.1f, 0.5f));
			Animation attention = lid.AddComponent<Animation>();
			// The clip is set both as the default clip and under the name "LidAttention", so it
			// can be played either way.
			attention.clip = new AnimationClip("LidAttention", 0.5f);
			attention.AddClip(attention.clip, "LidAttention");
			// The content manager gets the lid transform as its cover and all three puffs as the
			// bottom particle systems; its 0.25 closed-lid height matches the regular box's lid
			// height.
			ParcelSceneBoxContent boxContent = SceneKit.Add<ParcelSceneBoxContent>(content, "bottomParticleSystem", puffs,
				"coverTransform", lid.transform, "delayBetweenShowingPieces", 0.1f, "coverMoveTime", 0.3f,
				"defaultYForClosedLid", 0.25f, "numberOfParticleHits", 20f);
			// The lid manager points back to the content manager, and FillableBox below gets this
			// lid manager, linking box, lid and content.
			FillableLidManager lidManager = SceneKit.Add<FillableLidManager>(lid, "parcelBoxContentManager", boxContent,
				"boxScale", Vector3.one, "repositionTime", 0.3f, "boxRescaleTime", 0.3f, "typeOfBoxLid", type);
			return SceneKit.Add<FillableBox>(go, "boxType", type, "lidManager", lidManager,
				"giftPosition", SceneKit.Object("GiftPosition", go.transform, new Vector3(0f, 0.1f, 0f)).transform,
				"stampTransform", SceneKit.Object("StampPlace", go.transform, new Vector3(0f, 0f, -0.26f)).transform);
		}

		/// Three shelves of two toys: the top one takes the top toys, the others the rest.
		static void GiftShelves(Array gifts)
		{
			GiftHolder[] top = new GiftHolder[2], middleAndBottom = new GiftHolder[4];
			for (int i = 0; i < 6; i++)
			{
				// x alternates between -10.6 and -9.4 by i % 2, and y steps down by 0.6 for each
				// pair (2.2, 1.6, 1.0); holders 0 and 1 form the top shelf and 2 to 5 the two
				// lower shelves.
				GameObject holder = SceneKit.Object("GiftHolder" + i, null, new Vector3(-10.6f + 1.2f * (i % 2), 2.2f - 0.6f * (i / 2), 0f));
				SceneKit.Add<UnityInputDetectorBehaviour>(holder);
				SceneKit.Box(holder, new Vector3(0.5f, 0.5f, 0.5f));
				if (i < 2) top[i] = SceneKit.Add<GiftHolder>(holder); else middleAndBottom[i - 2] = SceneKit.Add<GiftHolder>(holder);
			}
			// GetRange(3, Count - 3) needs at least three GiftType values, or it throws; the first
			// three types by value go to the top list and all the others to the lower list.
			List<GiftType> all = new List<GiftType>((GiftType[])gifts);
			SceneKit.Add<ParcelSceneGift>(SceneKit.Object("GiftShelves"),
				"sceneCamera", PostofficeScene.Station("GiftShelvesCamera", new Vector3(-10f, 1.6f, -3f), new Vector3(-10f, 1.6f, 0f), 60f),
				"includedOnTop", all.GetRange(0, 3), "includedOnMiddleAndBottom", all.GetRange(3, all.Count - 3),
				"TopGiftHolderList", top, "MiddleAndBottomGiftHolderList", middleAndBottom,
				"giftPool", SceneKit.Add<GiftPool>(SceneKit.Object("GiftPool", null, new Vector3(-10f, -5f, 0f))));
		}

		/// One place on the shelf (touchable) for each kind of box, and the ok button under them.
		static void BoxShelf()
		{
			int count = Enum.GetValues(typeof(BoxType)).Length;
			Transform[] places = new Transform[count];
			for (int i = 0; i < count; i++)
			{
				// Places step 0.8 apart from x -16.8, one per BoxType; with four kinds they would
				// be at -16.8, -16.0, -15.2 and -14.4.
				GameObject place = SceneKit.Object("BoxPlace" + i, null, new Vector3(-16.8f + 0.8f * i, 1.2f, 0f));
				SceneKit.Add<UnityInputDetectorBehaviour>(place);
				SceneKit.Box(place, new Vector3(0.6f, 0.5f, 0.6f));
				places[i] = place.transform;
			}
			GameObject ok = SceneKit.Object("OkButton", null, new Vector3(-16f, 0.5f, -0.3f));
			ok.AddComponent<MeshRenderer>();
			SceneKit.Add<UnityInputDetectorBehaviour>(ok);
			SceneKit.Box(ok, new Vector3(0.4f, 0.3f, 0.1f));
			SceneKit.Add<ParcelSceneBox>(SceneKit.Object("BoxShelf"),
				"sceneCamera", PostofficeScene.Station("BoxShelfCamera", new Vector3(-16f, 1.2f, -3f), new Vector3(-16f, 1.2f, 0f), 60f),
				"boxPlaces", places,
				"boxPool", SceneKit.Add<BoxPool>(SceneKit.Object("BoxPool", null, new Vector3(-16f, -5f, 0f))),
				"okButton", SceneKit.Add<OkButton>(ok));
		}

		/// The filling machine over the table: its head (foam pourers pointing down) comes down when the box is there;
		/// the lever beside it pours the foam; the box slides in from the left along its path.
		static ParcelSceneFillBox FillingTable(FillableBox[] fillablePrefabs)
		{
			GameObject machine = SceneKit.Object("FillMachine", null, new Vector3(-22f, 0f, 0f));
			GameObject head = SceneKit.Object("MachineHead", machine.transform, new Vector3(0f, 2.2f, 0f));
			GameObject pourer = SceneKit.Object("FoamPourer", head.transform, new Vector3(0f, -0.3f, 0f));
			// The pourer is turned 90° about x under the head; the foam's collision messages are
			// switched on in the lines below.
			pourer.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
			ParticleSystem foam = pourer.AddComponent<ParticleSystem>();
			foam.emissionRate = 30f;
			foam.startLifetime = 1f;
			foam.sendCollisionMessages = true;
			ParticleSystem foamTexture = SceneKit.Object("FoamTexture", head.transform).AddComponent<ParticleSystem>();

			GameObject lever = SceneKit.Object("Lever", machine.transform, new Vector3(0.8f, 1.2f, -0.2f));
			SceneKit.Add<UnityInputDetectorBehaviour>(lever);
			SceneKit.Box(lever, new Vector3(0.2f, 0.5f, 0.2f));
			FillBoxLeverageRotator rotator = SceneKit.Add<FillBoxLeverageRotator>(lever, "maxAngle", 60f, "maxY", 150f,
				"bumpTo0Speed", 120f, "leverageWiggleTimes", 4f, "leverageWiggleSpeed", 80f, "wiggleAttentionTime", 5f);
			GameObject manager = SceneKit.Object("FillBoxManager", machine.transform);
			// The manager gets the tag "FillBoxManager" as well as its components.
			manager.tag = "FillBoxManager";
			FillBoxSceneManager fillManager = SceneKit.Add<FillBoxSceneManager>(manager, "particleSystemsTop", new[] { foam },
				"textureParticleSystem", foamTexture, "leverageTransform", lever.transform, "dragRotateLeverage", rotator);

			GameObject lids = SceneKit.Object("LidCreator", machine.transform);
			Transform spawn = SceneKit.Object("LidSpawn", lids.transform, new Vector3(0f, 0.35f, -0.6f)).transform;
			Transform onTop = SceneKit.Object("LidOnTop", lids.transform, new Vector3(0f, 1.3f, 0f)).transform;
			// targetPos and targetPosOnTop are both given LidOnTop, and collidersToMove gets an
			// empty array rather than null.
			FillableBoxLidCreator lidCreator = SceneKit.Add<FillableBoxLidCreator>(lids, "spawnPos", spawn, "targetPosOnTop", onTop,
				"targetPos", onTop, "collidersToMove", new BoxCollider[0]);
			LeanTweenPath boxPath = SceneKit.Object("FillableBoxPath").AddComponent<LeanTweenPath>();
			boxPath.pts = new Transform[4];
			// The first point is also where the FillableBoxGenerator stands, and the last is where
			// FillableBoxPlace stands, so a box made at the generator travels along this path to
			// its place at x -22 under the machine head.
			Vector3[] boxPoints = { new Vector3(-23.5f, 0.8f, 0f), new Vector3(-22.4f, 1.1f, 0f), new Vector3(-23.1f, 1.1f, 0f), new Vector3(-22f, 0.8f, 0f) };
			for (int i = 0; i < 4; i++) boxPath.pts[i] = SceneKit.Object("BoxPathPoint" + i, boxPath.transform, boxPoints[i]).transform;

			// inactivePos has y 3.5, the same as heightYForDrop, while the head is built at y 2.2.
			return SceneKit.Add<ParcelSceneFillBox>(SceneKit.Object("FillingTable"),
				"fillboxSceneManager", fillManager,
				"sceneCamera", PostofficeScene.Station("FillingTableCamera", new Vector3(-22f, 1.2f, -3f), new Vector3(-22f, 1.2f, 0f), 60f),
				"fillableBoxGenerator", SceneKit.Add<FillableBoxGenerator>(SceneKit.Object("FillableBoxGenerator", null, boxPoints[0]),
					"fillableBoxPrefabArray", fillablePrefabs),
				"fillableBoxLidCreator", lidCreator,
				"inactivePos", new Vector3(0f, 3.5f, 0f), "bumpTo0Speed", 3f, "wiggleSpeed", 2f, "wiggleTimeRequirement", 4f,
				"wigglePosDiff", 0.1f, "transformToMove", head.transform, "heightYForDrop", 3.5f,
				"fillableBoxPosition", SceneKit.Object("FillableBoxPlace", null, boxPoints[3]).transform,
				"fillableBoxPath", boxPath,
				"lidPath", PostofficeScene.Path("LidPath", spawn.position, new Vector3(-22f, 1.4f, -0.4f), new Vector3(-22f, 0.9f, -0.6f), new Vector3(-22f, 1.4f, 0f)),
				"boxSlideTime", 1f, "boxSlideDelay", 0.3f);
		}

		/// The stamp step at the scale: Toto's stamp states and mouth, the scale's states, the stamp on the counter that
		/// slides on a drag surface behind Toto's mouth.
		static void StampStep(Toto toto, Scale scale, Panda panda, ParcelSceneFillBox fillBox, Stamp stampPrefab)
		{
			Animator totoAnimator = toto.GetComponent<Animator>();
			totoAnimator.AddState("ExcitedJump", 1.5f, false, "IdleStand");
			totoAnimator.AddState("WaitStamp", 1f, true);
			// Each event is named by a time in the state: the lick fires OnStampLicked halfway
			// through its 1 s, and HappyStamp fires OnTotoClap at 0.5 and OnFinishHappyFinished at
			// 1.5, its full length.
			totoAnimator.AddState("LickStamp", 1f, false, "IdleStand").Event(0.5f, "OnStampLicked");
			totoAnimator.AddState("HappyStamp", 1.5f, false, "IdleStand").Event(0.5f, "OnTotoClap").Event(1.5f, "OnFinishHappyFinished");
			totoAnimator.AddTransition("waitStamp", "WaitStamp");
			totoAnimator.AddTransition("stopWaitStamp", "IdleStand");
			totoAnimator.AddTransition("getHappyStamp", "HappyStamp");
			GameObject mouth = SceneKit.Object("TotoMouth", toto.transform, new Vector3(0f, 0.3f, 0.3f));
			SceneKit.Box(mouth, new Vector3(0.25f, 0.2f, 0.1f));
			Animator scaleAnimator = scale.GetComponent<Animator>();
			scaleAnimator.AddState("GiftDown", 0.5f, false, "OutScaleIdle");
			scaleAnimator.AddState("CardDown", 0.5f, false, "OutScaleIdle");
			// ScaleTop and ScaleTopPostcard both sit at local (0, 0.2, 0) on the scale, which
			// gives the box and the postcard separate transforms at the same spot; BoxToStamp sits
			// 0.35 above ScaleTop.
			Transform scaleTop = SceneKit.Object("ScaleTop", scale.transform, new Vector3(0f, 0.2f, 0f)).transform;
			GameObject boxToStamp = SceneKit.Object("BoxToStamp", scaleTop, new Vector3(0f, 0.35f, 0f));
			SceneKit.Box(boxToStamp, new Vector3(0.3f, 0.1f, 0.3f));

			GameObject dragSurface = SceneKit.Object("StampDragSurface", null, new Vector3(0.9f, 1.3f, 0.6f));
			GameObject stamp = SceneKit.Object("StampToStick", null, new Vector3(0.2f, 1f, -0.6f));
			SceneKit.Add<UnityInputDetectorBehaviour>(stamp);
			SceneKit.Box(stamp, new Vector3(0.25f, 0.25f, 0.25f));
			// The stamp is given one collider to drag over: the thin 4 × 3 × 0.02 box on the drag
			// surface at z 0.6, behind the stamp's starting point at z -0.6.
			SceneKit.Add<Drag>(stamp, "colliders", new List<Collider> { SceneKit.Box(dragSurface, new Vector3(4f, 3f, 0.02f)) });
			// The shake animation goes on a child, StampParent, and is passed as stampParent, not
			// put on the dragged object itself.
			Animation shake = SceneKit.Object("StampParent", stamp.transform).AddComponent<Animation>();
			shake.clip = new AnimationClip("StampShake", 0.5f);
			shake.AddClip(shake.clip, "StampShake");
			StampToStick stampToStick = SceneKit.Add<StampToStick>(stamp, "stampPrefab", stampPrefab, "stampParent", shake,
				"totoMouth", SceneKit.Add<TotoMouth>(mouth), "boxToStamp", SceneKit.Add<BoxToStamp>(boxToStamp));

			// The box falls from BoxFallOrigin at (1.6, 2.5, 0.3), above the scale; the scene also
			// gets the fill-box station and the StampToStick built above.
			SceneKit.Add<ParcelSceneStickStamp>(SceneKit.Object("StickStampScene"),
				"sceneCamera", PostofficeScene.Station("StickStampCamera", new Vector3(1.2f, 1.6f, -2.5f), new Vector3(1.2f, 1.3f, 0f), 50f),
				"panda", panda, "toto", toto,
				"boxFallOrigin", SceneKit.Object("BoxFallOrigin", null, new Vector3(1.6f, 2.5f, 0.3f)).transform,
				"scaleTop", scaleTop,
				"scaleTopPostcard", SceneKit.Object("ScaleTopPostcard", scale.transform, new Vector3(0f, 0.2f, 0f)).transform,
				"scaleAnimator", scaleAnimator, "parcelSceneFillBox", fillBox, "stampToStick", stampToStick);
		}
	}
}
