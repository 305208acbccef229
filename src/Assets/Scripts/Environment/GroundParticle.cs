/*
 * Drives the particle systems found under particlesObject. Start collects them, UpdateParticles
 * picks one of two start speeds by comparing the bike speed with a threshold, and StartParticles
 * and StopParticles play or stop them all, with isPlaying keeping StartParticles from replaying
 * them while already running.
 */
using UnityEngine;

public class GroundParticle : MonoBehaviour
{
	[SerializeField]
	protected Transform particlesObject;
	[System.NonSerialized]
	public bool isPlaying;
	/// <summary>
	/// Empty by default, so every loop below does nothing when particlesObject is unassigned.
	/// </summary>
	ParticleSystem[] particles = new ParticleSystem[0];
	[SerializeField]
	protected float particleMaxThreshold;
	[SerializeField]
	protected float particleStartSpeedMax;
	[SerializeField]
	protected float particleStartSpeedMin;

	protected float startSpeed;

	protected virtual void Start ()
	{
		if(particlesObject != null)
			particles = particlesObject.GetComponentsInChildren<ParticleSystem> ();
	}
	
	public virtual void UpdateParticles (float bikeSpeed)
	{
		// The comparison is strict, so a bike speed exactly at particleMaxThreshold still gets the
		// minimum start speed.
		if (bikeSpeed > particleMaxThreshold)
			startSpeed = particleStartSpeedMax;
		else
			startSpeed = particleStartSpeedMin;
		foreach (var p in particles) 
			p.startSpeed = startSpeed;
	}

	public virtual void StartParticles ()
	{
		if (!isPlaying) 
		{
			foreach (var p in particles) 
			{
				p.Play ();
				p.renderer.sortingLayerName = string.Empty;
			}
			isPlaying = true;
		}
	}

	public virtual void StopParticles ()
	{
		foreach (var p in particles) 
		{
			p.Stop ();
		}
		isPlaying = false;
	}

	/// <summary>
	/// Copies both world position and rotation of the given transform onto the particle holder.
	/// </summary>
	public void UpdatePosition (Transform position)
	{
		if(particlesObject != null)
		{
			particlesObject.position = position.position;
			particlesObject.rotation = position.rotation;
		}
	}
}
