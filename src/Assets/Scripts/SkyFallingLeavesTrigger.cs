/*
 * Switches a particle system's emission on or off when a collider tagged Player enters this
 * object's trigger, with the direction set for each instance by triggerType. Emission starts
 * disabled in Start, so particles appear only after a TurnOn trigger is entered.
 */
using UnityEngine;

#pragma warning disable 414
public class SkyFallingLeavesTrigger : MonoBehaviour {
    public enum TriggerType { TurnOn, TurnOff };
    public TriggerType triggerType;
    public ParticleSystem particleSystem;

    // Use this for initialization
    void Start () {
        particleSystem.enableEmission = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
        {
            switch(triggerType) {
                case TriggerType.TurnOn:
                    TurnOnParticles();
                    break;

                case TriggerType.TurnOff:
                    TurnOffParticles();
                    break;
            }
        }
    }

    private void TurnOnParticles() {
        particleSystem.enableEmission = true;
    }

    private void TurnOffParticles() {
        particleSystem.enableEmission = false;
    }
}
#pragma warning restore 414
