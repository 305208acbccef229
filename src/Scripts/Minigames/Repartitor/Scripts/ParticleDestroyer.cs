using UnityEngine;

/// <summary>
/// A particle effect that plays once and is destroyed when it is over.
/// </summary>
public class ParticleDestroyer : MonoBehaviour
{
	public void PlayParticleAndDestroyIt()
	{
		gameObject.SetActive(true);
		ParticleSystem particles = GetComponent<ParticleSystem>();
		particles.Play();
		Destroy(gameObject, particles.duration);
	}
}
