/*
 * Builds the intro scene's objects from code: camera, sounds, loading screen, start button, the
 * panda, the logo, the clock and two clouds, then the Intro root. Panda and Logo each build their
 * own sub-hierarchy and return its controlling component. Build then passes those components, with
 * the start button and loading screen, to Intro's fields. State, clip and event names are plain
 * strings, so they must match what the receiving components use.
 */
using UnityEngine;
using static Host.SceneKit;

namespace Host.Scenes
{
	/// The "intro" scene, the game's start: the Intro root, the loading screen, the panda on its bike with its
	/// clips and animator states, the logo, the start button, the clock, the clouds and the intro's sounds.
	public static class IntroScene
	{
		/// <summary>
		/// Used both as the ComeIn clip's length and as the time of its OnComeInFinish event, so
		/// that event falls exactly at the clip's end.
		/// </summary>
		public const float ComeInLength = 3f;

		public static void Build()
		{
			MainCamera(new Vector3(0f, 0f, -10f), Vector3.zero);

			SoundSet("IntroSounds", "IntroSounds", true, 2f, "BikeRide", "BikeBreak", "LetterFlyOut", "LogoWriting", "LogoStamp");

			GameObject loading = Object("LoadingScreen", null, new Vector3(0f, 0f, -1f));
			tk2dSprite loadingLogo = Sprite("LoadingLogo", loading.transform, Vector3.zero);
			IntroLoadingScreen loadScreen = Add<IntroLoadingScreen>(loading, "logoSprites", new[] { loadingLogo }, "fadeOutTime", 1f);

			GameObject buttonObject = Object("StartButton", null, new Vector3(0f, -3f, 0f));
			// A tap by name (Player.ScreenPointOf) aims at this collider's centre, so the box is
			// what the input script hits.
			Box(buttonObject, new Vector3(3f, 1.5f, 1f));
			buttonObject.AddComponent<UnityInputDetectorBehaviour>();
			IntroStartButton startButton = buttonObject.AddComponent<IntroStartButton>();

			IntroPanda panda = Panda();
			IntroLogo logo = Logo();

			GameObject clock = Object("Clock", null, new Vector3(4f, 3f, 1f));
			Add<IntroClock>(clock, "hourHand", Object("HourHand", clock.transform).transform, "minuteHand", Object("MinuteHand", clock.transform).transform);
			// edge angles within [0, 360), as the code reads localEulerAngles back
			Add<IntroCloud>(Object("Cloud1", null, new Vector3(-4f, 4f, 2f)), "clockwise", true, "leftEdgeAngle", 30f, "rightEdgeAngle", 5f, "angleSpeed", 5f);
			// Same edges and speed as Cloud1 but turning the other way.
			Add<IntroCloud>(Object("Cloud2", null, new Vector3(2f, 4.5f, 2f)), "clockwise", false, "leftEdgeAngle", 30f, "rightEdgeAngle", 5f, "angleSpeed", 5f);

			GameObject intro = Object("Intro");
			intro.AddComponent<BackButtonListener>();
			// Added last, since every component it is given must already exist when its fields are
			// set.
			Add<Intro>(intro, "startButton", startButton, "panda", panda, "logo", logo, "loadScreen", loadScreen);
		}

		static tk2dSprite Sprite(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Object(name, parent, localPosition);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<tk2dSprite>();
		}

		static IntroPanda Panda()
		{
			GameObject panda = Object("Panda", null, new Vector3(-3f, -2f, 0f));
			Animation clips = panda.AddComponent<Animation>();
			// ComeIn lasts 3 s: OnSlowDowm fires at 2 s, OnComeInFinish at 3 s.
			clips.AddClip(new AnimationClip("ComeIn", ComeInLength, WrapMode.Once,
				new AnimationEvent(2f, "OnSlowDowm"), new AnimationEvent(ComeInLength, "OnComeInFinish")), "ComeIn");
			clips.AddClip(new AnimationClip("GoOut", 2f, WrapMode.Once), "GoOut");

			GameObject model = Object("PandaModel", panda.transform);
			Animator pandaAnimator = model.AddComponent<Animator>();
			pandaAnimator.AddState("Ride", 1f, true);
			pandaAnimator.AddState("Idle", 2f, true).Event(2f, "OnIdleAnimationFinish");
			// These three play once and pass "Idle" as AddState's fourth argument; ScratchHead and
			// LookAround also appear in randomAnimationName below, so a renamed state must be
			// renamed there too.
			pandaAnimator.AddState("ThrowPaper", 1f, false, "Idle");
			pandaAnimator.AddState("ScratchHead", 2f, false, "Idle");
			pandaAnimator.AddState("LookAround", 2f, false, "Idle");
			IntroAnimationEventReceiver receiver = model.AddComponent<IntroAnimationEventReceiver>();

			// The bike's state names repeat the panda model's Ride and Idle, so one name can drive
			// both animators.
			Animator bikeAnimator = Object("Bike", panda.transform).AddComponent<Animator>();
			bikeAnimator.AddState("Ride", 1f, true);
			bikeAnimator.AddState("Idle", 1f, true);

			return Add<IntroPanda>(panda, "pandaAnimator", pandaAnimator, "bikeAnimator", bikeAnimator, "eventReceiver", receiver,
				"randomAnimationName", new[] { "ScratchHead", "LookAround" });
		}

		static IntroLogo Logo()
		{
			GameObject logo = Object("Logo");
			tk2dSprite letter = Sprite("Letter", logo.transform, Vector3.zero);
			tk2dSprite stamp = Sprite("Stamp", logo.transform, new Vector3(2f, 1.5f, -0.1f));
			GameObject writing = Object("LogoWriting", logo.transform, new Vector3(0f, 2f, 0f));
			Renderer writingRenderer = writing.AddComponent<MeshRenderer>();
			// The hide and show positions are top-level objects, not children of Logo, so moving
			// Logo leaves them in place.
			return Add<IntroLogo>(logo, "letter", letter, "stamp", stamp, "logo", writingRenderer, "writingTime", 2f,
				"logoHidePosition", Object("LogoHidePosition", null, new Vector3(-3f, -1f, 0f)).transform,
				"logoShowPosition", Object("LogoShowPosition", null, new Vector3(0f, 2f, 0f)).transform,
				"logoFlyTime", 1f);
		}
	}
}
