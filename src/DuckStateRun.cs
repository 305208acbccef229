/*
 * Running state that sends the duck toward a swim destination with the run animation and voice.
 * Touching a DuckJump trigger hands control to the swim state. Its exit plays the jump animation
 * and holds the transition for the length of a clip.
 */
using UnityEngine;
using System.Collections;

public class DuckStateRun : DuckState
{
	public AudioSource duckVoiceRunAudioSource;

	public void Start()
	{
		SetupAudioSources();
	}

	public override void DoUpdate()
	{
	
	}
	
	void SetupAudioSources()
	{
		// The run voice is found by child GameObject name, and if several children match, the last
		// one wins. Its pitch is shifted by the returned integer times 0.1.
		AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();
		
		for (int i = 0; i < audioSources.Length; i++)
		{
			 if ( audioSources[i].gameObject.name == "duckVoiceRun" )
			{
				duckVoiceRunAudioSource = audioSources[i];
				duckVoiceRunAudioSource.pitch += Mathf2.BetterRandomInt(-1,1) * 0.1f;
			}
		}
	}

	public override void HandleOnPandaEnterArea()
	{
		base.HandleOnPandaEnterArea();
	}
	
	public override void HandleOnPandaExitArea()
	{
		base.HandleOnPandaExitArea();
	}
	
	public override void OnTriggerEnter (Collider collider)
	{
		base.OnTriggerEnter(collider);
		
		if (collider.tag == "DuckJump") //jump into pond
		{
			stateMachine.ChangeState(DuckStatesEnum.Swim);
		}

	}
	
	public override void OnTriggerExit (Collider collider)
	{
		base.OnTriggerExit (collider);
		
	}
	
	public override void StopState()
	{
		StopCoroutine("PlayIdle");
		StopRunSound();
		StopAgent();
		base.StopState();
	}
	
	public override IEnumerator OnEnterState ()
	{
		UpdateAgent();
		
		yield return StartCoroutine( base.OnEnterState() );
		
		stateMachine.animator.SetTrigger("run");
		PlayRunSound();		
		SetRandomSwimDestionation();
		ActAsObstacle(false);
	}
	
	void PlayRunSound()
	{
		if ( duckVoiceRunAudioSource != null )
		{
			duckVoiceRunAudioSource.Play();
		}
	}
	
	public override IEnumerator OnExitState ()
	{
		yield return StartCoroutine( base.OnExitState() );
		stateMachine.animator.SetTrigger("jump");
		StopRunSound();
		// Waits for the length of the clip that the base layer reports as current. This keeps
		// DoChangeState, and with it the next state's entry, on hold until the wait ends.
		yield return new WaitForSeconds(stateMachine.animator.GetCurrentAnimatorStateInfo(0).length);
	}
	
	void StopRunSound()
	{
		if ( duckVoiceRunAudioSource != null )
		{
			duckVoiceRunAudioSource.Stop();
		}
	}
}
