/*
 * Runs the intro scene. Start sets the frame rate and single-touch input, disables the start
 * button, builds the cross-promotion connector, applies the saved sound settings and wires the
 * child components' events. From there the scene advances by events: the loading screen's fade-out
 * shows the promotion overlay and brings the panda in, and the panda's paper throw makes the logo
 * fly out. The logo's finish enables the start button, and a tap disables it again and loads the
 * post office level one second later. The back button quits the application.
 */
using UnityEngine;
using LorleMex;

public class Intro : MonoBehaviour {

	[SerializeField]
	private IntroStartButton startButton;
	[SerializeField]
	private IntroPanda panda;
	[SerializeField]
	private IntroLogo logo;
	[SerializeField]
	private IntroLoadingScreen loadScreen;

	private CustomCsConnector connector;
	private SavingManager savingManager;

	// Use this for initialization
	void Start()
	{
		// This must run first because it sets savingManager, which ShowCrossPromotion reads once
		// the loading screen fades.
		InitializeIntro();
		InitializeCrossPromotion();
		GetComponent<BackButtonListener>().OnBackButtonTouched += HandleOnBackButtonTouched;
	}

	private void HandleOnBackButtonTouched()
	{
		Application.Quit();
	}

	private void InitializeCrossPromotion()
	{
		// An existing connector is reused so the test-mode handler is subscribed only once.
		if (connector == null)
		{
			connector = new CustomCsConnector();
			connector.OnEnableTestMode += OnEnableTestMode;
		}

		CsMainScreenOverlay.Initialize(connector);
		InitializeSoundSettings();
		InitializeIntroEvent();
	}

	private void OnEnableTestMode()
	{
		GameObject console = new GameObject();
		console.AddComponent<ObbetorDebugConsole>();
	}

	private void ShowCrossPromotion()
	{
		// On the first run the overlay animates in and the flag is cleared and saved right away,
		// so later launches show the overlay immediately instead.
		if (savingManager.isFirstRun)
		{
			savingManager.isFirstRun = false;
			savingManager.Save();
			CsMainScreenOverlay.AnimateInOverlay();
		}
		else
		{
			CsMainScreenOverlay.ImmediatelyShowOverlay();
		}
	}

	private void InitializeIntro()
	{
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = false;
		
		savingManager = SavingManager.GetManager();
		
		startButton.DisableButton();
	}

	// init volumes from cp sdk
	private void InitializeSoundSettings()
	{
		// sound volume
		AudioVolumeControl.SetSoundVolume(connector.GetSoundEnabled() ? Constants.FloatOneValue : Constants.FloatZeroValue);
		// music volume
		AudioVolumeControl.SetMusicVolume(connector.GetMusicEnabled() ? Constants.FloatOneValue : Constants.FloatZeroValue);
	}
	
	private void InitializeIntroEvent()
	{
		startButton.OnStartButtonTouch += OnStartButton;

		logo.OnLogoAnimationFinish += EnableStartButton;

		loadScreen.OnLoadingScreenFadeOut += StartIntro;

		panda.OnPandaThrowPaper += OnPandaThrowPaper;
	}

	private void StartIntro()
	{
		ShowCrossPromotion();
		panda.ComeIn();
	}

	private void OnPandaThrowPaper()
	{
		logo.FlyOut();
	}

	private void EnableStartButton()
	{
		startButton.EnableButton();
	}

	private void OnStartButton()
	{
		startButton.DisableButton();
		panda.OnStartButton();

		// The button is disabled first so a second tap cannot queue another load while this
		// one-second Invoke is pending.
		Invoke("LoadPostOfficeLevel", Constants.FloatOneValue);
	}

	private void LoadPostOfficeLevel()
	{
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.PostOfficeLevel);
        // Fades out over one second the bike ride loop that IntroPanda started.
        SoundManager.Stop("BikeRide", string.Empty, Constants.FloatOneValue);
	}
}
