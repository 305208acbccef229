/*
 * Overrides the ground particle behaviour for water. A drop particle system plays while splashing,
 * and above the speed threshold a side splash is spawned every 0.1 s from a shared pool of 30
 * copies of sideParticleSystem, used round-robin: each spawn stops the oldest copy, moves it to
 * the bike's ground particle point and plays it again. StopParticles halts drops and spawning and
 * returns the pool copies to their holder's origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplashParticle : GroundParticle
{
	public ParticleSystem sideParticleSystem;
	public ParticleSystem dropParticleSystem;
	/// <summary>
	/// Static, so one pool is shared by every instance; the first instance to start builds it and
	/// OnDestroy drops it so a later Start rebuilds it.
	/// </summary>
	static List<ParticleSystem> particleSystemList;
	bool sideParticlePlaying;
	const int numberOfParticleSystems = 30;
	int particleIndex;
	ParticleSystem sideParticle;

	/// <summary>
	/// Does not call base.Start, so the inherited particle array stays empty and only the systems
	/// named here are used.
	/// </summary>
	protected override void Start ()
	{	
		InitializeParticlePool ();
	}

	void InitializeParticlePool ()
	{
		if (particleSystemList == null) 
		{
			GameObject particleHolder = new GameObject ("splashSideParticles");
			particleHolder.transform.position = new Vector3 (200, -300, 600);
			particleSystemList = new List<ParticleSystem> ();
			for (int i = 0; i < numberOfParticleSystems; i++) 
			{
				ParticleSystem sideParticleCopy = GameObject.Instantiate (sideParticleSystem) as ParticleSystem;
				sideParticleCopy.transform.parent = particleHolder.transform;
                sideParticleCopy.gameObject.AddComponent<SetRenderOrder>().SetRenderingOrder(4000);
				particleSystemList.Add (sideParticleCopy);
			}
			// Places every copy at the holder's origin, which is where ResetParticlePosition
			// returns them later.
			ResetParticlePosition ();
		}
	}

	void OnDestroy()
	{
		if(particleSystemList != null)
			particleSystemList = null;
	}

	public override void StartParticles ()
	{
		dropParticleSystem.Play ();
	}

	public override void StopParticles ()
	{
		dropParticleSystem.Stop ();
		StopCreateSideParticle ();
		ResetParticlePosition ();
	}

	void ResetParticlePosition ()
	{
		foreach (var p in particleSystemList) 
		{
			if(p != null)
				p.transform.localPosition = Vector3.zero;
		}
	}

	public override void UpdateParticles (float bikeSpeed)
	{
		// Above the threshold side splashes run and drops start at 7.9; otherwise side splashes
		// stop and drops start at 3.
		if (bikeSpeed > particleMaxThreshold) 
		{
			StartCreateSideParticle ();
			dropParticleSystem.startSpeed = 7.9f;
		} 
		else 
		{
			StopCreateSideParticle ();
			dropParticleSystem.startSpeed = 3f;
		}
	}

	void StartCreateSideParticle ()
	{
		// The flag keeps calls from UpdateParticles each frame from starting more than one spawn
		// chain.
		if (!sideParticlePlaying) 
		{
			sideParticlePlaying = true;
			CreateSideParticle ();
		}
	}

	void StopCreateSideParticle ()
	{
		if (sideParticlePlaying) 
		{
			sideParticlePlaying = false;
			// Without arguments this cancels every pending Invoke on this component, which here
			// ends the CreateSideParticle chain.
			CancelInvoke ();
		}
	}

	void CreateSideParticle ()
	{
		// Wraps the pool index, so after copy 29 the next spawn reuses copy 0.
		if (particleIndex >= particleSystemList.Count)
			particleIndex = 0;
		if (particleSystemList [particleIndex] != null) 
		{
			sideParticle = particleSystemList [particleIndex];
			sideParticle.Stop ();
			sideParticle.transform.position = ZenleTixPostman.zenleTixPostman.bikeGroundParticlePoint.position;
			sideParticle.transform.rotation = ZenleTixPostman.zenleTixPostman.bikeGroundParticlePoint.rotation;
			sideParticle.Play ();
		}

		particleIndex++;	
		// Re-schedules itself, forming the 0.1 s spawn loop that StopCreateSideParticle cancels.
		Invoke ("CreateSideParticle", 0.1f);
	}
}
