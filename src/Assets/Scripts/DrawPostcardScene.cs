/*
 * Runs the postcard-drawing step. When the fade from black ends, it builds a postcard on the
 * table, slides the crayon and signet toolset in, and wires the crayons to the postcard's painting
 * component. InitializeScene must run before StartScene, because it subscribes the fade and button
 * handlers that drive everything else. Pressing Next slides the postcard and the tools out in
 * turn, then rotates the main camera. When that tween completes, the postcard is handed to
 * MinigamesManager and the game moves to the stamp-sticking scene.
 */
using UnityEngine;
using System.Collections;

public class DrawPostcardScene : IPostmanScene 
{
	public Camera sceneCamera;
	public Camera tableCamera;
	public Camera cameraTransition;

	public Transform placeHolder;

	PostcardHolder postcardHolder = null;
	Postcard postcard;
	PostcardCanvas postcardCanvas;
	public FadeScreen fadeScreen;
	Vector3 placeHolderOriginScale;
	public Transform zoomInPoint;

	public PostcardScene selectPostcardScene;
	int soundIndex = 0;

	void Start()
	{
		// Captured once so InitializeScene can undo the Vector3.one scale that
		// GotoParcelSceneStickStamp sets on the way out.
		placeHolderOriginScale = placeHolder.localScale;
	}

	public override void InitializeScene ()
	{
		InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched += OnButtonTouched;
		fadeScreen.OnFadeOutDone += OnBlackScreenFadeOut;

		InGameUIPostoffice.inGameUIPostoffice.HideButton( UIButtonType.Next, true );

		placeHolder.localScale = placeHolderOriginScale;
	}

	public override void StartScene()
	{
		tableCamera.enabled = true;
		// The back button appears four seconds after the scene starts; Invoke finds the method by
		// name, so renaming ShowBackButton breaks it.
		Invoke("ShowBackButton",4f);
		fadeScreen.FadeOut(1f);
		
	}

	void ShowBackButton ()
	{
		InGameUIPostoffice.inGameUIPostoffice.ShowButton(UIButtonType.BackPOMainScene);
		InGameUIPostoffice.inGameUIPostoffice.ListenToBackButton(UIButtonType.BackPOMainScene);
	}

	void OnBlackScreenFadeOut()
	{
		// All table-side setup starts here, after the fade has finished; the painting component
		// can only be added once the postcard exists, and SetButtonListener needs that canvas
		// before any crayon is touched.
		CreatePostcardOnTable();

		DrawPostcardToolset.drawPostcardToolset.StartSignetSlideInCoroutine();
		DrawPostcardToolset.drawPostcardToolset.StartCrayonSlideInCoroutine();
		StartCoroutine(StartPenEnteringSounds());

		postcardCanvas = postcard.AddPaintingComponent();
		DrawPostcardToolset.drawPostcardToolset.SetButtonListener(postcardCanvas);
		DrawPostcardToolset.drawPostcardToolset.ActivateCamera();
	}

	IEnumerator StartPenEnteringSounds() {
		yield return new WaitForSeconds( 0.7f );

		PlayPenEntering();
	}

	/// <summary>
	/// Plays all pen sounds progressively
	/// </summary>
	void PlayPenEntering() {
		// Each call plays penAppear followed by soundIndex, 0.15 s apart, with the last argument
		// rising 0.1 per step (1.0, 1.1 … 1.8); after the ninth call soundIndex goes back to 0 so
		// the next run starts over.
		SoundManager.PlayWithInspectorVolume("penAppear" + soundIndex, string.Empty, false, 0, 1 + ( soundIndex * 0.1f ) );
		soundIndex++;
		if( soundIndex < 9 ) {
			Invoke ("PlayPenEntering", 0.15f);
		} else {
			soundIndex = 0;
		}
		
	}

	public override SceneType GetSceneType ()
	{
		return SceneType.DrawPostcardScene;
	}
	
	public override Camera GetCamera ()
	{
		return sceneCamera;
	}

	void GotoParcelSceneStickStamp()
	{
		// Reached only through the camera tween's onComplete string in RotateCamera, so the method
		// name must match that string.
		placeHolder.localScale = Vector3.one;

		Invoke("DisableCameras", 0.4f);
		InGameUIPostoffice.inGameUIPostoffice.HideButton( UIButtonType.Next, true );
		DrawPostcardToolset.drawPostcardToolset.DeactivateCamera();
		
		// The drawn postcard is stored on MinigamesManager and the main camera is snapped to
		// cameraTransition's pose before the scene change.
		MinigamesManager.minigamesManager.postcardInCreation = postcard;
		
		Camera.main.transform.position = cameraTransition.transform.position;
		Camera.main.transform.rotation = cameraTransition.transform.rotation;
		
		SceneStepManager.sceneStepManager.GoToScene(SceneType.ParcelSceneStickStamp, TransitionType.Gradually, 1.0f);
	}

	void DisableCameras()
	{
		DrawPostcardToolset.drawPostcardToolset.DeactivateCamera();
		tableCamera.enabled = false;
	}

	void CreatePostcardOnTable()
	{
		// Crear la postal y putsobre la mesa
		postcard = MailFactory.mailFactory.GeneratePostcard(MinigamesManager.minigamesManager.postcardType);
		// The card is parented to placeHolder at local (0, -1.5, 0) with unit scale and zero
		// rotation before SlideOnTable is called.
		postcard.addressee = MinigamesManager.minigamesManager.animalSelected;
		postcard.transform.parent = placeHolder.transform;
		postcard.transform.localPosition = new Vector3(0, -1.5f, 0);
		postcard.transform.localScale = Vector3.one;
		postcard.transform.localEulerAngles = Vector3.zero;
		postcard.hasDraw = true;
		postcard.SlideOnTable();
	}
	
	public override void ResetScene ()
	{
		base.ResetScene();

		DisableSceneEvents();

		// Destroying the postcard makes the null checks in TouchFunction true on their next frame,
		// which ends a Next sequence that is still waiting on a toolset slide.
		Destroy(postcard.gameObject);
		DisableCameras();

		InGameUIPostoffice.inGameUIPostoffice.HideButton( UIButtonType.Next, true );
	 }

	void DisableSceneEvents()
	{
		fadeScreen.OnFadeOutDone-= OnBlackScreenFadeOut;		
		InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched -= OnButtonTouched;
		// Also stops the toolset's slide-in coroutines and resets its crayons and signets.
		DrawPostcardToolset.drawPostcardToolset.Reset();
	}

	void OnButtonTouched(ButtonBase button)
	{
		// Runs as a coroutine because the Next sequence waits frame by frame for the toolset
		// slides.
		StartCoroutine(TouchFunction(button));
	}	

	IEnumerator TouchFunction(ButtonBase button)
	{
	
		DrawPostcardToolset toolset = DrawPostcardToolset.drawPostcardToolset;
		// Only Next is handled; any other button type does nothing here.
		if( button.buttonType == UIButtonType.Next ) {			

			postcard.SlideOutTable();

			toolset.TriggerCrayonCollider(false);
			toolset.TriggerSignetCollider(false);
			toolset.StartSignetSlideOutCoroutine();	
			InGameUIPostoffice.inGameUIPostoffice.HideButton( UIButtonType.Next, true );
			// Handlers are removed before the waits, so further touches cannot start the sequence
			// a second time.
			DisableSceneEvents();

			// Signets slide out first; crayons start only once the shared isSliding flag is clear,
			// and each loop stops early if the postcard was destroyed meanwhile.
			while( toolset.IsSliding() )
			{
				if( postcard == null )
					yield break;
			
				yield return null;
			};

			toolset.StartCrayonSlideOutCoroutine();
			while( toolset.IsSliding() )
			{
				if( postcard == null )
					yield break;
				
				yield return null;
			};

			if( postcard == null )
                yield break;
            // The painting component is removed before the camera turn, which ends in
            // GotoParcelSceneStickStamp.
            postcard.DestroyPaintingComponent();
            RotateCamera();

		}
	}

    void RotateCamera()
    {
        // Rotates the main camera to zero Euler angles over 0.5 s with ease-in; LeanTween then
        // calls GotoParcelSceneStickStamp by name on this GameObject.
        LeanTweenParams tweenParams = new LeanTweenParams();
		tweenParams.easeType = LeanTweenType.easeInQuad;
		tweenParams.onComplete = "GotoParcelSceneStickStamp";
		tweenParams.onCompleteTarget = gameObject;

		LeanTween.rotate(Camera.main.gameObject, Vector3.zero, 0.5f, tweenParams.ToHash());				
    }
}
