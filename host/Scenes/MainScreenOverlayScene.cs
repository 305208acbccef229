/*
 * Builds the main-screen overlay as one object tree under a "MainScreenOverlay" root, and wires
 * its parts to each other through named fields. Build creates the splash, the two buttons and the
 * animators that move them between empty "in" and "out" marker transforms, then the rate-me popup
 * and the parents lock. It hands them all to the CsMainScreenOverlay on the root. The rate-me
 * animator is one instance that CsMainScreenAnimator and CsRateMePopUpScreen share. Later pieces
 * take earlier ones as arguments, so the order of the steps in Build matters.
 */
using LorleMex;
using LorleMex.RateMe.PopUp;
using UnityEngine;
using static Host.SceneKit;

namespace Host.Scenes
{
	/// The additive "MainScreenOverlay" scene the intro loads: the "more apps" splash, the for-parents and
	/// rate-me buttons with their animators, the rate-me popup and the parents lock, in front of the intro.
	public static class MainScreenOverlayScene
	{
		/// <summary>
		/// Common z for the splash, the buttons and the tween markers; the rate-me popup root uses
		/// -6 and the parents lock -7, so both lie at lower z than everything built at Front.
		/// </summary>
		const float Front = -5f;

		public static void Build()
		{
			Transform root = Object("MainScreenOverlay").transform;

			// The splash starts at x 9, the same spot as its SplashOut marker; its animator moves
			// it between there and SplashIn at x 5.
			GameObject splashObject = Object("Splash", root, new Vector3(9f, 2f, Front));
			splashObject.AddComponent<MeshRenderer>();
			Box(splashObject, new Vector3(3f, 2f, 0.2f));
			// A box collider plus the touch detector makes the splash touchable the same way
			// Button makes the buttons touchable.
			splashObject.AddComponent<CsUnityInputDetectorBehaviour>();
			CsLoadableImage image = splashObject.AddComponent<CsLoadableImage>();
			TextMesh splashText = Object("SplashText", splashObject.transform).AddComponent<TextMesh>();
			splashText.text = "More apps";
			CsSplash splash = Add<CsSplash>(splashObject, "loadableImage", image, "splashText", splashText);
			// The animator gets the CsSplash built on the splash object, not the GameObject,
			// together with its two markers.
			CsSplashAnimator splashAnimator = Add<CsSplashAnimator>(Object("SplashAnimator", root), "splash", splash,
				"pointIn", Point("SplashIn", root, 5f, 2f), "pointOut", Point("SplashOut", root, 9f, 2f));

			// Like the splash, each button is created at its out marker's position: the
			// for-parents button at x -9, moving to -5.5, and the rate-me button at x 9, moving to
			// 5.5.
			GameObject forParents = Button("ForParentsButton", root, -9f, 3f);
			CsButtonAnimator forParentsAnimator = Add<CsButtonAnimator>(forParents,
				"pointIn", Point("ForParentsIn", root, -5.5f, 3f), "pointOut", Point("ForParentsOut", root, -9f, 3f));
			CsForParentsButton forParentsButton = forParents.AddComponent<CsForParentsButton>();

			GameObject rateMe = Button("RateMeButton", root, 9f, -3f);
			CsRateMeButtonAnimator rateMeAnimator = Add<CsRateMeButtonAnimator>(rateMe,
				"pointIn", Point("RateMeIn", root, 5.5f, -3f), "pointOut", Point("RateMeOut", root, 9f, -3f));
			CsRateMeButton rateMeButton = rateMe.AddComponent<CsRateMeButton>();

			// This animator drives the splash and both buttons together through the three
			// animators created above.
			CsMainScreenAnimator animator = Add<CsMainScreenAnimator>(Object("MainScreenAnimator", root),
				"splashAnimator", splashAnimator, "forParentsButtonAnimator", forParentsAnimator, "rateMeButtonAnimator", rateMeAnimator);

			// The same rateMeAnimator that CsMainScreenAnimator holds is passed again here, so
			// both components act on one animator instance.
			CsRateMePopUpScreen popUpScreen = Add<CsRateMePopUpScreen>(Object("RateMePopUpScreen", root),
				"rateMeButtonAnimator", rateMeAnimator, "rateMePopUp", RateMePopUp(root));

			Add<CsMainScreenOverlay>(root.gameObject, "splash", splash, "forParentsButton", forParentsButton,
				"rateMeButton", rateMeButton, "rateMePopUpScreen", popUpScreen, "mainScreenAnimator", animator,
				"parentsLockScreen", ParentsLock(root));
		}

		/// <summary>
		/// Returns an empty transform at depth Front that serves only as a tween target; it has no
		/// collider or renderer.
		/// </summary>
		static Transform Point(string name, Transform root, float x, float y)
		{
			return Object(name, root, new Vector3(x, y, Front)).transform;
		}

		/// A touchable object: a collider and the framework's touch detector.
		static GameObject Button(string name, Transform parent, float x, float y, float z = Front)
		{
			// The popup and lock children below pass their own z because Front is meant for
			// objects placed directly under the overlay root.
			GameObject button = Object(name, parent, new Vector3(x, y, z));
			Box(button, new Vector3(1.5f, 1f, 0.2f));
			button.AddComponent<CsUnityInputDetectorBehaviour>();
			return button;
		}

		static CsRateMePopUp RateMePopUp(Transform root)
		{
			GameObject popUpRoot = Object("RateMePopUp", root, new Vector3(0f, 0f, -6f));
			GameObject shadow = Object("Shadow", popUpRoot.transform, new Vector3(0f, 0f, 0.5f));
			shadow.AddComponent<MeshRenderer>();
			CsRateMePopUpShadowAnimator shadowAnimator = shadow.AddComponent<CsRateMePopUpShadowAnimator>();

			// The touch area and the close button are made before the popup is scaled (parenting keeps the world
			// scale), so they take its scale: the touch area is the popup's whole body, the close button its corner.
			GameObject popUp = Object("PopUp", popUpRoot.transform);
			GameObject touchArea = Button("RateMeTouchArea", popUp.transform, 0f, 0f, 0f);
			GameObject close = Button("RateMeClose", popUp.transform, 0.45f, 0.4f, -0.1f);
			// With the popup scaled to 4 × 3, the close button's 1.5 × 1 box ends up 1.5·0.1·4 =
			// 0.6 wide and 1·0.15·3 = 0.45 high, while the touch area's box becomes 6 × 3; the
			// close button's local z of -0.1 puts it slightly nearer than the touch area's z 0.
			close.transform.localScale = new Vector3(0.1f, 0.15f, 1f);
			close.AddComponent<CsBackButtonListener>();
			popUp.transform.localScale = new Vector3(4f, 3f, 1f);
			CsRateMePopUpAnimator popUpAnimator = popUp.AddComponent<CsRateMePopUpAnimator>();

			// The touch area is passed as its detector component, but the close button only as a
			// transform.
			return Add<CsRateMePopUp>(popUpRoot, "popUpAnimator", popUpAnimator, "popUpShadowAnimator", shadowAnimator,
				"popUpTouchArea", touchArea.GetComponent<CsUnityInputDetectorBehaviour>(), "popUpCloseButton", close.transform);
		}

		static CsParentsLockScreen ParentsLock(Transform root)
		{
			GameObject lockObject = Object("ParentsLockScreen", root, new Vector3(0f, 0f, -7f));
			GameObject panel = Object("LockPanel", lockObject.transform);
			TextMesh question = Object("LockQuestion", panel.transform, new Vector3(0f, 1f, 0f)).AddComponent<TextMesh>();
			// The three answer buttons sit on one row at x -2 + 2·i, that is -2, 0 and 2, at y -1,
			// below the question at y 1.
			CsUnityInputDetectorBehaviour[] answers = new CsUnityInputDetectorBehaviour[3];
			for (int i = 0; i < answers.Length; i++)
			{
				GameObject answer = Button("LockAnswer" + i, panel.transform, -2f + 2f * i, -1f, 0f);
				answer.AddComponent<TextMesh>();
				// Button already added this detector, so GetComponent returns that component
				// rather than creating a new one.
				answers[i] = answer.GetComponent<CsUnityInputDetectorBehaviour>();
			}
			// The close button sits in the panel's upper right corner at (3.5, 2.5), and it also
			// gets the back-button listener, as the popup's close button does.
			GameObject close = Button("LockClose", panel.transform, 3.5f, 2.5f, 0f);
			close.AddComponent<CsBackButtonListener>();
			return Add<CsParentsLockScreen>(lockObject, "lockPanel", panel, "question", question, "answers", answers,
				"closeButton", close.GetComponent<CsUnityInputDetectorBehaviour>());
		}
	}
}
