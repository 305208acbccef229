/*
 * Holds the panda hand transform that the cinematic parents parcels and postcards to.
 */
using UnityEngine;

public class PandaInCinematic : MonoBehaviour {

    public Transform pandaHand;

    public void PlayGoodbyeAnimation()
    {
    }
}
