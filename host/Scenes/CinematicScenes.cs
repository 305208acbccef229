using System;
using UnityEngine;

namespace Host.Scenes
{
	/// The delivery cinematic's additive scenes, loaded by CinematicLoader on a stage far below the map: "cinematic" (the
	/// Cinematic with its fade screen, whose camera films the stage, the animal's and the panda's marks, the panda in
	/// cinematic with its animator table and event transfer, the gift's particles, the card pose point, the timers) and
	/// "<animal>cinematic" (the AnimalInCinematic, its model's animator table and event transfer, its hand, its sounds;
	/// the bear's bird too). "cinematictester" is a scene opened on its own where CinematicTester plays a cinematic:
	/// a parcel for the dog (the mail factory's prefabs, the bag, a camera).
	public static class CinematicScenes
	{
		static readonly Vector3 Stage = new Vector3(0f, -500f, 0f);

		public static void Build()
		{
			GameObject root = SceneKit.Object("Cinematic", null, Stage);
			SceneKit.SoundSet("CinematicSounds", "CinematicSounds", true, 1f, "helloPanda", "byePanda", "showCard").transform.parent = root.transform;
			FadeScreen fade = PostcardScenes.Fade();
			fade.transform.parent = root.transform;
			fade.transform.localPosition = new Vector3(0f, 1.5f, -10f);

			GameObject panda = SceneKit.Object("PandaInCinematic", root.transform, new Vector3(-7f, 0f, 0f));
			GameObject model = SceneKit.Object("PandaInCinematicModel", panda.transform);
			Transform hand = SceneKit.Object("PandaHand", model.transform, new Vector3(0.4f, 1f, 0.3f)).transform;
			Animator animator = model.AddComponent<Animator>();
			Loops(animator, "holdboxidle", "holdnothingidle", "holdoutboxidle", "holdCardIdle", "holdoutcard", "cardPoseIdle");
			animator.AddState("holdboxwave", 1.5f).Event(1.5f, "OnPandaWaveFinished");
			animator.AddState("holdnothingwave", 1.5f).Event(1.5f, "OnPandaWaveFinished");
			animator.AddState("holdoutbox", 1f).Event(1f, "OnPandaHoldOutBoxFinished");
			animator.AddState("takeOutCard", 1f).Event(0.5f, "SpawnPostcardInPandaHand").Event(1f, "OnPandaHoldOutCardFinished");
			animator.AddState("laughGift", 1.5f).Event(1.5f, "OnPandaReactionFinished");
			animator.AddState("surprisedGift", 1.5f).Event(1.5f, "OnPandaReactionFinished");
			animator.AddState("takeBackArm", 0.5f).Event(0.5f, "PandaHandBackAfterCardTaken");
			animator.AddState("cardPose", 1f).Event(1f, "PandaInPoseAnimation");
			animator.AddState("cardPoseToIdle", 0.5f).Event(0.5f, "PandaBackFromPose");

			ParticleSystem particles = SceneKit.Object("GiftParticle", root.transform).AddComponent<ParticleSystem>();
			particles.playOnAwake = false;
			particles.duration = 1.5f;
			particles.gameObject.SetActive(false);
			Cinematic cinematic = SceneKit.Add<Cinematic>(root, "fadeScreen", fade,
				"animalPosition", Mark(root, "AnimalPosition", 7f), "animalPositionInScreen", Mark(root, "AnimalPositionInScreen", 1.5f),
				"animalPositionOutScreen", Mark(root, "AnimalPositionOutScreen", 7f),
				"pandaInCinematic", SceneKit.Add<PandaInCinematic>(panda, "pandaHand", hand),
				"pandaPositionOutScreen", Mark(root, "PandaPositionOutScreen", -7f), "pandaEnterPosition", Mark(root, "PandaEnterPosition", -1.5f),
				"giftParticle", particles.gameObject.AddComponent<ParticleDestroyer>(), "pandaAnimator", animator,
				"cardPosePositionTransform", SceneKit.Object("CardPosePosition", root.transform, new Vector3(0f, 1.5f, -3f)).transform,
				"DelayTimes", new DelayTimesForAnimals { delayTimeForAnimalGoOut = 0.3f, delayTimeForGoodbyeWaving = 0.5f, delayTimeForCardPose = 0.5f });
			SceneKit.Add<PandaEventsCinematicTransfer>(model, "targetCinematic", cinematic);
		}

		static Transform Mark(GameObject root, string name, float x)
		{
			Transform mark = SceneKit.Object(name, root.transform, new Vector3(x, 0f, 0f)).transform;
			mark.localRotation = Quaternion.Euler(0f, x > 0f ? -90f : 90f, 0f);
			return mark;
		}

		static void Loops(Animator animator, params string[] states)
		{
			foreach (string state in states) animator.AddState(state, 1f, true);
		}

		/// The bear's bird follows the bear: the bear's state (at its start) and the bird's call.
		static readonly string[] BearBird =
		{
			"standidle", "BirdPlayIdle", "happyGift", "BirdPlayHappyGift", "holdGiftIdle2", "BirdPlayHoldGiftIdle2", "holdOutBox", "BirdPlayHoldOutBox",
			"rocketGift", "BirdPlayRocketGift", "lookAtCardIdleAndpresentCard", "BirdPlayShowCard", "cardPoseIdle", "BirdPlayShowCardIdle",
			"cardPoseToIdle", "BirdPlayShowCardToIdle", "takeCard", "BirdPlayTakeCard", "takeGift", "BirdPlayTakeGift",
			"waveGoodbye", "BirdPlayWaveGoodbye", "waveGoodbyeCard", "BirdPlayWaveGoodbyeCard", "waveGoodbyeGift", "BirdPlayWaveGoodbyeGift"
		};

		/// "<animal>cinematic": the animal (placed on the Cinematic's AnimalPosition by PositionInCinematic's local
		/// place), its model's Animator (the clips and the events that drive the cinematic) and its sounds.
		public static void Animal(AnimalType animalType)
		{
			GameObject root = SceneKit.Object(animalType + "InCinematic", null, Stage);
			SceneKit.Object("PositionInCinematic", root.transform).AddComponent<PositionInCinematic>();
			SceneKit.SoundSet(animalType + "CinematicSounds", animalType + "CinematicSounds", true, 1f, "hello", "bye", "happy").transform.parent = root.transform;
			GameObject model = SceneKit.Object(animalType + "InCinematicModel", root.transform);
			Transform hand = SceneKit.Object(animalType + "Hand", model.transform, new Vector3(-0.4f, 1f, 0.3f)).transform;
			Animator animator = model.AddComponent<Animator>();
			Loops(animator, "standidle", "holdGiftIdle2", "standIdleHoldCard", "holdOutBox", "cardPoseIdle");
			foreach (string wave in new[] { "waveGoodbye", "waveGoodbyeGift", "waveGoodbyeCard" }) animator.AddState(wave, 1.5f);
			animator.AddState("takeGift", 1.5f).Event(0.3f, "RemoveBoxLid").Event(0.8f, "TakeGiftFromBox").Event(1.5f, "OnAnimalTakeGiftFinished");
			animator.AddState("takeCard", 1f).Event(1f, "OnAnimalPostcardTaken");
			foreach (string reaction in new[] { "eatGift", "happyGift", "rocketGift" }) animator.AddState(reaction, 2f).Event(2f, "OnAnimalReactionFinished");
			animator.AddState("lookAtCardIdleAndpresentCard", 1.5f).Event(0.2f, "OnPlayShowCardSound").Event(0.5f, "OnAnimalStartedPose")
				.Event(0.8f, "TakeCareOfCard").Event(1.5f, "AnimalInPoseAnimation");
			animator.AddState("cardPoseToIdle", 0.5f).Event(0.5f, "AnimalBackFromPose");
			model.AddComponent<AnimaEventsCinematicTransfer>();
			if (animalType == AnimalType.Bear)
			{
				Animator bird = SceneKit.Object("BearBird", model.transform, new Vector3(0f, 2f, 0f)).AddComponent<Animator>();
				Loops(bird, "standidle", "holdGiftIdle", "holdOutBox", "showCardIdle");
				foreach (string state in new[] { "happyGift", "rocketGift", "showCard", "showCardToIdle", "takeCard", "takeGift", "waveGoodbye", "waveGoodbyeCard", "waveGoodbyeGift" })
					bird.AddState(state, 1f);
				for (int i = 0; i < BearBird.Length; i += 2)
					foreach (AnimatorStateEntry state in animator.States) if (state.name == BearBird[i]) state.Event(0f, BearBird[i + 1]);
				SceneKit.Add<BearBirdCinematicManager>(model, "birdAnimator", bird);
			}
			SceneKit.Add<AnimalInCinematic>(root, "animalAnimator", animator, "animalType", animalType, "handTransform", hand,
				"giftPositionTransform", SceneKit.Object(animalType + "GiftInCinematic", model.transform, new Vector3(0f, 0.5f, 0.5f)).transform);
		}

		/// "cinematictester": opened on its own, CinematicTester delivers a parcel (red box, basketball) to the dog.
		public static void Tester()
		{
			SceneKit.MainCamera(new Vector3(0f, 2f, -10f), Vector3.zero);
			SceneKit.Add<Bag>(SceneKit.Object("Bag"));
			Factory(Vector3.zero);
			SceneKit.Add<CinematicTester>(SceneKit.Object("CinematicTester"), "addressee", AnimalType.Dog, "boxType", BoxType.Red, "giftType", GiftType.Basketball);
		}

		/// A MailFactory with the post office's prefabs of toys, boxes and postcards (kept under an inactive object).
		internal static MailFactory Factory(Vector3 position)
		{
			GameObject go = SceneKit.Object("MailFactory", null, position);
			Transform prefabs = SceneKit.Object("MailPrefabs").transform;
			prefabs.gameObject.SetActive(false);
			tk2dSpriteCollectionData sprites = ParcelScenes.StampSprites(prefabs);
			SceneKit.Add<GiftGenerator>(go, "giftPrefabs", Array.ConvertAll((GiftType[])Enum.GetValues(typeof(GiftType)), t => ParcelScenes.Gift(t, prefabs)));
			SceneKit.Add<ParcelBoxGenerator>(go, "boxPrefabs", Array.ConvertAll((BoxType[])Enum.GetValues(typeof(BoxType)), t => ParcelScenes.Box(t, prefabs, sprites)));
			SceneKit.Add<PostcardGenerator>(go, "postcardPrefabs", ParcelScenes.Postcards(prefabs, sprites));
			return SceneKit.Add<MailFactory>(go);
		}
	}
}
