/*
 * Swimming state. On entry the model is sunk, the splash sound and wave particles start, and a
 * random swim point is chosen. When the duck reaches a point, it heads ashore if it has been in
 * this state longer than maxTimeOnState with no panda near; otherwise it idles for a few seconds
 * and then picks a new point. A DuckJump trigger switches to walking unless a panda is in the
 * escape area, in which case the duck swims elsewhere. randomDestinationSet records whether a
 * destination is pending, so a panda entering the area does not replace one.
 */
using UnityEngine;
using System.Collections;

public class DuckStateSwim : DuckState
{
	public AudioSource duckSplashAudioSource;
	public AudioSource duckQuackAudioSource;

	bool isIdle;
	FloatingWavesActivator waveParticlesActivator;
	bool randomDestinationSet;
	public bool shouldGoToGround = true;
	public bool showDebug;
		
	
	public void Start()
	{
		SetupAudioSources();
	}
	
	void SetupAudioSources()
	{
		// The quack and splash sources are found by child GameObject name, and each one's pitch is
		// shifted by the returned integer times 0.1.
		AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();
		
		for (int i = 0; i < audioSources.Length; i++)
		{
			 if ( audioSources[i].gameObject.name == "duckVoiceOne" )
			{
				duckQuackAudioSource = audioSources[i];
				duckQuackAudioSource.pitch += Mathf2.BetterRandomInt(-1,1) * 0.1f;
			}
			else if ( audioSources[i].gameObject.name == "duckVoiceRiver" )
			{
				duckSplashAudioSource = audioSources[i];
				duckSplashAudioSource.pitch += Mathf2.BetterRandomInt(-1,1) * 0.1f;
			}
		}
	}
	
	public override void DoUpdate()
	{
		base.DoUpdate();
		
		if (IsAgentOnDestination())
		{
			randomDestinationSet = false;
			
			if ( ShouldGoToGround() && shouldGoToGround && !stateMachine.pandaInEscapeArea )
			{
				// Stores the result of SetRandomWalkDestionation, so a false return leaves the
				// pending flag cleared.
				randomDestinationSet = SetRandomWalkDestionation();
			}
			else if ( !isIdle )
			{
				// Stopping by name before starting keeps only one PlayIdle running.
				StopCoroutine( "PlayIdle" );
				StartCoroutine( "PlayIdle" );
			}
			
		}
	}
	
	bool ShouldGoToGround()
	{
		bool shouldGo = timeOnState > maxTimeOnState && !stateMachine.pandaInEscapeArea;
		
		return shouldGo;
	}
	
	public override void HandleOnPandaEnterArea()
	{
		base.HandleOnPandaEnterArea();
		
		if ( !randomDestinationSet )
		{
			SetRandomSwimDestionation();
			randomDestinationSet = true;
		}
	}
	
	
	public override void HandleOnPandaExitArea()
	{
		base.HandleOnPandaExitArea();
	}
	
	public override void OnTriggerEnter (Collider collider)
	{
		base.OnTriggerEnter(collider);
		
		if (collider.tag == "DuckJump") //jump into ground
		{
			if (!stateMachine.pandaInEscapeArea)
			{
				stateMachine.ChangeState(DuckStatesEnum.Walk);
				GetWaveParticles().Hide();
			}
			else
			{
				SetRandomSwimDestionation();
			}
		}

	}
	
	public override void OnTriggerExit (Collider collider)
	{
		base.OnTriggerExit (collider);
	}
	
	
	void PlaySwimSplashSound()
	{
		if ( duckSplashAudioSource != null )
		{
			duckSplashAudioSource.Play();
		}
	}
	
	void StopSwimSplashSound()
	{
		if ( duckSplashAudioSource != null )
		{
			duckSplashAudioSource.Stop();
		}
	}
	
	public override IEnumerator OnEnterState ()
	{
		UpdateAgent();
		yield return StartCoroutine( base.OnEnterState() );
		
		stateMachine.animator.SetTrigger("swim");		
		SetRandomSwimDestionation();
		SinkIntoWater();
		// Marks the swim point just chosen as pending, so a panda entering right after entry does
		// not replace it.
		randomDestinationSet = true;
		
		// A PlayIdle halted by StopState stops before it clears isIdle, so entry resets the flag.
		isIdle = false;
		PlaySwimSplashSound();
		ShowWaveParticles();
	}
	
	public override IEnumerator OnExitState ()
	{
		yield return StartCoroutine( base.OnExitState() );
		ReturnModelPosition();
	}
	
	public override void StopState()
	{
		StopCoroutine("PlayIdle");
		StopAgent();
		base.StopState();
		GetWaveParticles().Hide();
		StopQuackSound();
		StopSwimSplashSound();
	}

	public override void ReturnToState()
	{
		ActAsObstacle(false);
		
		stateMachine.animator.SetTrigger("swim");		
		
		SetRandomSwimDestionation();
		
		GetWaveParticles().Show();
		GetWaveParticles().SwimmingParticles();
		
		base.ReturnToState();
	}
	
	IEnumerator PlayIdle()
	{
		isIdle = true;
		
		ActAsObstacle(true);
		GetWaveParticles().IdleParticles();
		
		stateMachine.animator.SetBool("idle_water",true);
		
		// The idle lasts 5 to 10 seconds, split into two halves with a quack after each. For
		// example, 8 seconds gives quacks at 4 and 8 seconds, after which swimming resumes toward
		// a new point.
		float randomDuration = UnityEngine.Random.Range(5f,10f);
		
		yield return new WaitForSeconds( randomDuration / 2 );

		PlayQuackSound();
		
		yield return new WaitForSeconds( randomDuration / 2 );
		
		PlayQuackSound();
		
		stateMachine.animator.SetBool("idle_water",false);
		
		ActAsObstacle(false);
		
		SetRandomSwimDestionation();
		
		GetWaveParticles().SwimmingParticles();
		
		isIdle = false;
	}
	
	void ShowWaveParticles()
	{
		GetWaveParticles().Show();
	}
	
	void HideWaveParticles()
	{
		GetWaveParticles().Hide();
	}
	
	FloatingWavesActivator GetWaveParticles()
	{
		// The particle activator is looked up among the children on first use and then cached.
		if ( waveParticlesActivator == null )
		{
			waveParticlesActivator = GetComponentInChildren<FloatingWavesActivator>();
		}
		
		return waveParticlesActivator;
		
	}
	
	void StopQuackSound()
	{
		if (duckQuackAudioSource != null)
		{
			duckQuackAudioSource.Stop();
		}
	}
	
	void PlayQuackSound()
	{
		if (duckQuackAudioSource != null)
		{
			duckQuackAudioSource.Play();
		}
	}
}
