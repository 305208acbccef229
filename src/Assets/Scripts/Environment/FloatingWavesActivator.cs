/*
 * Keeps the first child particle system playing from Start on and switches only its emission, so
 * Show and Hide toggle it and the two rate setters pick its density; all four need Start to have
 * run first.
 */
using UnityEngine;

public class FloatingWavesActivator : MonoBehaviour 
{
	bool initialized;
	ParticleSystem particles;

	void Start()
	{
		Initialize();
	}

	void Initialize()
	{
		if(!initialized)
		{
			initialized = true;
			particles = GetComponentInChildren<ParticleSystem>();
			particles.Play();
			Hide();
		}
	}

	public void Show()
	{
		particles.enableEmission = true;
	}

	public void Hide()
	{
		particles.enableEmission = false;
	}

	public void SwimmingParticles()
	{
		particles.emissionRate = 3f;
	}

	public void IdleParticles()
	{
		particles.emissionRate = 1f;
	}
}
