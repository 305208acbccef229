/*
 * Plays a set of particle systems handed in by a field while the panda is inside it. StartSpawning
 * adopts the systems, moves them under parentForParticleSystems at a fixed height and starts a
 * coroutine that emits bursts whenever the scooter is fast enough. StopSpawning stops them,
 * parents them back to the given field and forgets them. The two lists are read with the same
 * index, pairing each system with its transform.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PandaFieldParticleManager : MonoBehaviour 
{
	public List<ParticleSystem> particleSystems = new List<ParticleSystem>();
	List<Transform> particleSystemTransforms = new List<Transform>();
	public float minimumScooterSpeed;
	public Transform parentForParticleSystems;
	public float defaultHeightForParticles;
	PandaPhysicManager pandaPhysicsManager;
	/// <summary>
	/// Guards StartSpawning so a second call while running does not start another coroutine.
	/// </summary>
	bool spawningIsRunning;
	bool isInsideField;
	Quaternion defaultQuaternionForParticles;

	void Start()
	{
		pandaPhysicsManager = GetComponent<PandaPhysicManager>();
	}

	public void StartSpawning(List<ParticleSystem> particles, List<Transform> transforms)
	{
		if(!spawningIsRunning)
		{
			// New systems are adopted only when the list is empty; StopSpawning clears it, so the
			// next field's systems get taken.
			if(particleSystems.Count <= 0)
				SpawnParticleSystems(particles, transforms);
			isInsideField = true;
			for(int i=0; i<particleSystems.Count; i++)
			{
				particleSystemTransforms[i].AddParent(parentForParticleSystems, null, null, defaultQuaternionForParticles);
				// Keeps x and z but forces y to defaultHeightForParticles.
				particleSystemTransforms[i].position = new Vector3(particleSystemTransforms[i].position.x, defaultHeightForParticles, particleSystemTransforms[i].position.z);
			}
			StartCoroutine(MainSequence());
		}
	}

	IEnumerator MainSequence()
	{
		spawningIsRunning = true;
		while(isInsideField)
		{
			// Below minimumScooterSpeed the loop only waits one frame and checks again.
			if(pandaPhysicsManager.GetScooterSpeed() >= minimumScooterSpeed)
			{
				for(int i=0; i<particleSystems.Count; i++)
				{
					// The first two systems emit two particles per burst and the rest one; with a
					// burst about every 0.1 s plus a frame, that is a bit under 20 and 10
					// particles per second.
					if(i == 0 || i == 1)
					{
						particleSystems[i].Play();
						particleSystems[i].Emit(2);
					}
					else
					{
						particleSystems[i].Play();
						particleSystems[i].Emit(1);
					}
				}
				yield return new WaitForSeconds(.1f);
			}
			yield return null;
		}
	}

	public void StopSpawning(Transform field)
	{
		isInsideField = false;
		spawningIsRunning = false;
		for(int i=0; i<particleSystems.Count; i++)
		{
			particleSystems[i].Stop();
			particleSystemTransforms[i].AddParent(field);
		}
		particleSystems.Clear();
		particleSystemTransforms.Clear();
		// Ends MainSequence at once instead of leaving it to notice isInsideField on its next
		// pass.
		StopAllCoroutines();
	}

	/// <summary>
	/// Copies both incoming lists whole into the fields and stops every incoming system; an empty
	/// systems list leaves the fields empty, so the coroutine then emits nothing.
	/// </summary>
	void SpawnParticleSystems(List<ParticleSystem> systems, List<Transform> particleTransforms)
	{
		for(int i=0; i<systems.Count; i++)
		{
			particleSystems = new List<ParticleSystem>(systems);
			particleSystemTransforms = new List<Transform>(particleTransforms);
			systems[i].Stop();
		}
	}
}
