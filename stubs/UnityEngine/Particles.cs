// Stand-in for UnityEngine.ParticleSystem and the legacy ParticleEmitter (Unity engine): nothing is drawn; the
// play state, emission settings and the count of emitted particles are kept. With its collision messages on, each
// particle emitted while it plays flies along the system's forward axis at its start speed for its lifetime, and the
// first collider on that line gets OnParticleCollision(the system's GameObject), as Unity sends it.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local = 0,
		World = 1
	}

	public class ParticleSystem : Component, IFrameTicked
	{
		bool playing;
		float emitted;

		public bool playOnAwake = true;
		public bool loop = true;
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public float duration = 5f;
		public ParticleSystemSimulationSpace simulationSpace;
		public bool sendCollisionMessages;

		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public int particleCount { get { return (int)emitted; } }

		public void Play()
		{
			playing = true;
		}

		public void Play(bool withChildren)
		{
			Play();
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Stop(bool withChildren)
		{
			Stop();
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = false;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Clear()
		{
			emitted = 0f;
		}

		public void Emit(int count)
		{
			emitted += count;
		}

		void IFrameTicked.Tick(float deltaTime)
		{
			if (!playing || !enableEmission) return;
			int before = (int)emitted;
			emitted += emissionRate * deltaTime;
			RaycastHit hit;
			for (int i = before; i < (int)emitted && sendCollisionMessages; i++)
			{
				if (Physics.Raycast(transform.position, transform.forward, out hit, startSpeed * startLifetime))
					hit.collider.gameObject.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal override void CopyStateFrom(Component source, System.Func<Object, Object> remap)
		{
			CopyAllFields(source, this, typeof(Component));
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission;
		public float maxEmission;
	}
}
