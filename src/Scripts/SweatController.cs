using UnityEngine;

public class SweatController : MonoBehaviour
{
    private ParticleSystem standParticle;
    private ParticleSystem laydownParticle;

	void Start ()
    {
        standParticle = transform.FindChild("StandParticle").particleSystem;
        laydownParticle = transform.FindChild("LayDownParticle").particleSystem;
	}
	
	void Update ()
    {
	
	}
    
    public void TriggerSweat(bool isAnimalLayeddown, bool trigger)
    {
        if (isAnimalLayeddown == false)
        {
            standParticle.enableEmission = trigger;
        }
        else
        {
            laydownParticle.enableEmission = trigger;
        }
    }
}
