/*
 * Switches a gift's particle effects on while its ParcelGift is selected and off when the
 * selection finishes. It subscribes to both ParcelGift events in Start and removes them in
 * OnDestroy. A ParticleSystem, a legacy ParticleEmitter or both may be assigned, and each is
 * null-checked before use.
 */
using UnityEngine;

public class GiftParticles : MonoBehaviour {

    public ParticleSystem particleSystem;
    public ParticleEmitter particleEmitter;

    public void Start()
    {
        GetComponent<ParcelGift>().OnSelectedEvent += new ParcelGift.OnSelected(PlayParticles);
        GetComponent<ParcelGift>().OnSelectedEventFinished += new ParcelGift.OnSelected(StopParticles);
        // Starts with emission off, so the effects appear only after a selection.
        StopParticles();
    }

    public void OnDestroy()
    {
        GetComponent<ParcelGift>().OnSelectedEvent -= PlayParticles;
        GetComponent<ParcelGift>().OnSelectedEventFinished -= StopParticles;
    }

    public void PlayParticles()
    {
        if(particleSystem != null)
        {
            particleSystem.enableEmission = true;
            particleSystem.Play();
        }

        if(particleEmitter != null)
        {
            particleEmitter.emit = true;
        }
    }

    /// <summary>
    /// Local space makes existing particles follow the gift as it moves, while MakeWorld leaves
    /// them where they were emitted. Both methods need particleSystem assigned.
    /// </summary>
    public void MakeLocal()
    {
        particleSystem.simulationSpace = ParticleSystemSimulationSpace.Local;
    }

    public void MakeWorld()
    {
        particleSystem.simulationSpace = ParticleSystemSimulationSpace.World;
    }

    public void StopParticles()
    {
        if (particleSystem != null)
        {
            particleSystem.enableEmission = false;
            particleSystem.Stop();
        }

        if (particleEmitter != null)
        {
            particleEmitter.emit = false;
        }
    }
}
