/*
 * Walking state that moves the duck between random walk points and idles for 5 to 10 seconds at
 * each, playing a voice at the midpoint. A panda entering the escape area switches to running, and
 * a DuckJump trigger switches to swimming.
 */
using UnityEngine;
using System.Collections;

public class DuckStateWalking : DuckState
{
	bool isIdle;
	public AudioSource duckWalkVoiceAudioSource;
	
	public void Start()
	{
		SetupAudioSources();
	}
	
	void SetupAudioSources()
	{
		AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();
		
		for (int i = 0; i < audioSources.Length; i++)
		{
			 if ( audioSources[i].gameObject.name == "duckVoiceOne" )
			{
				duckWalkVoiceAudioSource = audioSources[i];
				duckWalkVoiceAudioSource.pitch += Mathf2.BetterRandomInt(-1,1) * 0.1f;
			}
		}
	}
	
	public override void DoUpdate()
	{
		base.DoUpdate();
		
		if (IsAgentOnDestination())
		{
			if ( !isIdle )
			{
				// PlayIdle sets isIdle before its first yield, so the next frame's check does not
				// start a second copy.
				StartCoroutine( "PlayIdle" );
			}
		}
	}
	
	public override void HandleOnPandaEnterArea ()
	{
		base.HandleOnPandaEnterArea ();
		
		stateMachine.ChangeState(DuckStatesEnum.Run);
	}
	
	public override void HandleOnPandaExitArea()
	{
		base.HandleOnPandaExitArea();
	}
	
	public override void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "DuckJump") //jump into pond
		{
			stateMachine.ChangeState(DuckStatesEnum.Swim);
		}
	}
	
	public override void OnTriggerExit (Collider collider)
	{
		base.OnTriggerExit (collider);
	}
	
	public override IEnumerator OnEnterState ()
	{
		UpdateAgent();
		yield return StartCoroutine( base.OnEnterState() );

		// A PlayIdle stopped partway by an exit or by StopState leaves isIdle true, so entry
		// clears it.
		isIdle = false;
		stateMachine.animator.SetTrigger("walk");
		SetRandomWalkDestionation();
		
		// Yields one more frame, so the state machine's transition ends a frame after the
		// destination is set.
		yield return null;
	}
	
	public override IEnumerator OnExitState ()
	{
		StopCoroutine( "PlayIdle" );
		
		yield return StartCoroutine( base.OnExitState() );
	}
	
	public override void StopState()
	{
		StopCoroutine("PlayIdle");
		StopWalkSound();
		StopAgent();
		base.StopState();
	}
	
	void StopWalkSound()
	{
		if (duckWalkVoiceAudioSource != null)
		{
			duckWalkVoiceAudioSource.Stop();
		}
	}
	
	void PlayWalkSound()
	{
		if (duckWalkVoiceAudioSource != null)
		{
			duckWalkVoiceAudioSource.Play();
		}
	}

	public override void ReturnToState()
	{
		ActAsObstacle(false);
		stateMachine.animator.SetTrigger("walk");
		
		SetRandomWalkDestionation();
		
		base.ReturnToState();
	}
	
	IEnumerator PlayIdle()
	{
		isIdle = true;
		
		ActAsObstacle(true);
		stateMachine.animator.SetBool("idle_walk",true);
		
		// With 7 seconds, for example, the voice plays at 3.5 seconds and a new walk point is
		// chosen at 7.
		float randomDuration = UnityEngine.Random.Range(5f,10f);
		
		yield return new WaitForSeconds( randomDuration / 2 );
		
		PlayWalkSound();		
		
		yield return new WaitForSeconds( randomDuration / 2 );

		stateMachine.animator.SetBool("idle_walk",false);
		ActAsObstacle(false);
		SetRandomWalkDestionation();
		
		isIdle = false;
	}
}
