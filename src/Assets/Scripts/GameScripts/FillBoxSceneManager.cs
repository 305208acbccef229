using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the foam particles and sound from the lever angle, and ends the fill when told the box is
/// full.
/// </summary>
public class FillBoxSceneManager : MonoBehaviour {

	/// <summary>
	/// Is triggered when scene officialy starts, can be used to trigger upper box (drop items from top of the box to bottom using animation)
	/// </summary>
	public delegate void SceneActivatedEventHandler();

	/// <summary>
	/// The 'topParticleSystem' if the liquid in air before it is available for player to drink.
	/// </summary>
	public ParticleSystem[] particleSystemsTop;

	/// <summary>
	/// The 'bottomParticleSystem' is the particle system that makes the foam on the top of box.
	/// </summary>
	public ParticleSystem textureParticleSystem;
	
	public bool isBucketFull;
	
	/// <summary>
	/// The leverage transform.
	/// </summary>
	public Transform leverageTransform;
	
	/// <summary>
	/// How fast will the leverage return to its' default rotation.
	/// </summary>
	public float returnSpeed;
	
	/// <summary>
	/// The drag rotate lever script with all the colliders included.
	/// </summary>
	public FillBoxLeverageRotator dragRotateLeverage;
	
	/// <summary>
	/// Trigers when scene officially starts.
	/// </summary>
	public SceneActivatedEventHandler sceneActivatedEvent;
	
	/// <summary>
	/// Reference to micro game manager, this is how we communicate back.
	/// </summary>
	public ParcelSceneFillBox fillBoxSceneMaster;

	/// <summary>
	/// Is click available currently? - unused
	/// </summary>
	bool clickAvailable;
	
	/// <summary>
	/// The cached reference for mesh renderer.
	/// </summary>
	Renderer meshRenderer;
	
	/// <summary>
	/// The sceneActive.
	/// </summary>
	bool sceneActive;
	
	/// <summary>
	/// The maximum emission.
	/// </summary>
	float maxEmission;
	
	/// <summary>
	/// The is leverage active - used to not spawn foam
	/// </summary>
	bool isLeverageActive;

	/// <summary>
	/// The flow of foam.
	/// </summary>
	AudioSource foamSoundPlayer;

	/// <summary>
	/// Returns to whether the box is playing the foam on top.
	/// </summary>
	/// <value>
	/// True or false. If true, box animating top, if false box not animating top particles.
	/// </value>
	public bool IsTopIsPlaying
	{
		get
		{ 
			// Assumes particleSystemsTop has at least one entry. Start reads the first one as
			// well.
			return particleSystemsTop [0].isPlaying;
		}
	}

	/// <summary>
	/// Used to hookup events directly.
	/// </summary>
	void Start ()
	{
		// The inspector emission rate is taken as the rate at full lever angle.
		maxEmission = particleSystemsTop[0].emissionRate;
		meshRenderer = renderer;
		// The lever raises these events; this manager only reacts to them.
		dragRotateLeverage.OnTouchEvent += LeverageActive;
		dragRotateLeverage.OnTouchFinishedEvent += StopParticles;
	}

	/// <summary>
	/// Turns the off particles.
	/// </summary>
	void TurnOffParticles ()
	{
		for (int i = 0; i < particleSystemsTop.Length; i++)
		{
			particleSystemsTop[i].Stop ();
		}
		textureParticleSystem.Pause ();
	}

	/// <summary>
	/// Used to spawn top box particles.
	/// </summary>
	void Update ()
	{
		//When scene is active and lever is active
		if (sceneActive && isLeverageActive)
		{	
			//If lever is moving upwards and player has started to drag it while particles aren't soawning
			if (leverageTransform.localEulerAngles.z > 1f && !IsTopIsPlaying && dragRotateLeverage.isActive)
			{
				// The foam is started only once per drag, when the lever first passes 1 degree
				// while the top systems are idle. Stopping coroutines first keeps a pending
				// DelayParticleTurnOff from pausing the new foam.
				StopAllCoroutines ();
				for (int i = 0; i < particleSystemsTop.Length; i++)
				{
					particleSystemsTop[i].Play ();	
				}
				textureParticleSystem.Play ();
				
				//Play foam sound
				foamSoundPlayer = SoundManager.Play("FoamFall");
				//Play lever sound
				SoundManager.Play ("HandleDrag", "", -1, false);
				
			}
			
			//Change the volume of the foam based on leverage angle
			float spawnFoamVolume = maxEmission * (leverageTransform.localEulerAngles.z / dragRotateLeverage.maxAngle);
			// Emission and volume scale with z divided by maxAngle. With maxAngle 30 and z 15,
			// both are at half, for example 50 particles per second when maxEmission is 100.
			if (foamSoundPlayer != null){
				foamSoundPlayer.volume = leverageTransform.localEulerAngles.z / dragRotateLeverage.maxAngle;
			}

			for (int i = 0; i < particleSystemsTop.Length; i++)
			{
				particleSystemsTop[i].emissionRate = spawnFoamVolume;
			}
		}
	}
	
	public void ForceEnd ()
	{
		// Set first so further particle hits in ParcelSceneBoxContent.MoveUp are ignored and the
		// lid becomes draggable.
		isBucketFull = true;
		
		for (int i = 0; i < particleSystemsTop.Length; i++)
		{
			particleSystemsTop[i].Stop ();
		}

		// StartCoroutine runs DelayParticleTurnOff up to its first yield right away, while
		// sceneActive is still true, so the release sound still plays.
		StartCoroutine(DelayParticleTurnOff());
		
		sceneActive = false;
		
		// The lever does its closing wiggle, and the scene master raises the machine.
		dragRotateLeverage.SceneEnded ();
		fillBoxSceneMaster.OnBoxFull();
	}

	public void ForceEndByLid()
	{	
		// The lid path ends the fill without the lever wiggle or OnBoxFull. The caller then runs
		// the cover animation.
		isBucketFull = true;
		
		for (int i = 0; i < particleSystemsTop.Length; i++)
		{
			particleSystemsTop[i].Stop ();
		}
		
		StartCoroutine(DelayParticleTurnOff());
		
		sceneActive = false;
	}
	
	/// <summary>
	/// Currently Unused - can be usefull
	/// Click available events.
	/// </summary>
	public void ClickAvailable ()
	{
		clickAvailable = true;
		meshRenderer.material.color = Color.green;
	}
	
	/// <summary>
	/// Starts the system. System is activated after moving box up
	/// </summary>
	/// <param name='sceneMaster'>
	/// Scene master.
	/// </param>
	public void StartTheSystem (ParcelSceneFillBox sceneMaster)
	{
		fillBoxSceneMaster = sceneMaster;
	}
	
	/// <summary>
	/// Stops the particle system and sets all bools to default, additionaly delays the pause for texture particle system to endure the animation
	/// </summary>
	public void StopParticles ()
	{
		isLeverageActive = false;
		// The top systems stop at once. The texture system pauses 0.75 s later so the foam already
		// on the box stays visible.
		StartCoroutine(DelayParticleTurnOff());
	}
	
	/// <summary>
	/// Delaied Particle system turn off.
	/// </summary>
	/// <returns>
	/// Endures the animation for 0.75 seconds
	/// </returns>
	IEnumerator DelayParticleTurnOff ()
	{
		for (int i = 0; i < particleSystemsTop.Length; i++)
		{
			particleSystemsTop[i].Stop ();	
		}
		
		//Play lever release sound
		if (sceneActive)
		{	
			SoundManager.Play ("HandleRelease","",-1,false);
		}

		// Pause rather than Stop keeps the foam particles frozen in place on the box.
		yield return new WaitForSeconds(0.75f);
		textureParticleSystem.Pause ();
			
			
		SoundManager.Stop("FoamFall", "", 0.5f);
	}
	
	/// <summary>
	/// Lets scene recognize when leverage is active.
	/// </summary>
	public void LeverageActive ()
	{
		isLeverageActive = true;
	}		


	public void ActivateGlassContent()
	{
		StartCoroutine(DelayGlassContentActivation());

		//Play lever release sound
		if (sceneActive)
		{
			SoundManager.Play ("HandleRelease","",-1,false);
		}
	}
	
	IEnumerator DelayGlassContentActivation()
	{
		// A short 0.25 s burst of the texture system, then pause, gives the box its first foam
		// layer.
		textureParticleSystem.Play ();
		yield return new WaitForSeconds(0.25f);
		textureParticleSystem.Pause ();
			
		SoundManager.Stop("FoamFall", "", 0.5f);
	}
	
	/// <summary>
	/// Run the scene. starts box animation for all particle emission - esential part of scene logic
	/// </summary>
	public void Run ()
	{
		// isBucketFull is reset here so particle hits advance the box again. The event resets
		// every ParcelSceneBoxContent listening to it.
		sceneActive = true;
		isLeverageActive = true;
		isBucketFull = false;
		if (sceneActivatedEvent != null)
			sceneActivatedEvent();

	}
	
	/// <summary>
	/// Currently Unused - can be usefull
	/// Click not available.
	/// </summary>
	void ClickNotAvailable ()
	{
		clickAvailable = false;
		meshRenderer.material.color = Color.red;
	}
	
	/// <summary>
	/// Resets the scene, also resets leverage.
	/// </summary>
	public void ResetScene ()
	{
		// Coroutines are stopped before the particles are reset so no delayed pause or sound from
		// the previous run lands afterwards.
		StopAllCoroutines ();
		StopParticles ();	
		TurnOffParticles ();
		dragRotateLeverage.ResetLeverage ();
	}
}
